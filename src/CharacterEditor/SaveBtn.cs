/*
 * A save button inside a popup. A click trims the typed name, asks SaveManager to save under it
 * and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CharacterEditor
{
    public class SaveBtn : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private InputField input;
        private Popup popup;

        private void Awake()
        {
            popup = GetComponentInParent<Popup>();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // The input is not looked up, so it must be assigned in the inspector.
            string saveName = input.text.Trim();

            // saveName이 공백이 아니라면 저장하고, 창을 닫는다.
            if (!saveName.Equals(string.Empty))
            {
                SaveManager.Instance.OnSaveClick(saveName);
                popup.Close();
            }
        }
    }
}
