// Stand-in for the character-editor kit's Popup (a panel that opens and closes).
using UnityEngine;

namespace CharacterEditor
{
    public class Popup : MonoBehaviour
    {
        public void Close()
        {
            gameObject.SetActive(false);
        }

        public void Toggle()
        {
            gameObject.SetActive(!gameObject.activeSelf);
        }
    }
}
