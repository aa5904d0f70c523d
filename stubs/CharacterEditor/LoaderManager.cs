// Stand-in for the character-editor kit's LoaderManager (tells whether the kit runs in a game or the editor).
using UnityEngine;

namespace CharacterEditor
{
    public class LoaderManager : MonoBehaviour
    {
        public enum LoaderType { Editor, Game }

        public static LoaderManager Instance;
        public LoaderType Type;

        private void Awake()
        {
            Instance = this;
        }
    }
}
