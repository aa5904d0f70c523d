/*
 * A load button inside a popup. Awake finds the enclosing Popup and the SaveListView beneath it,
 * and a click loads the selected save by name and then closes the popup.
 */
using CharacterEditor;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CharacterEditor
{
    public class LoadBtn : MonoBehaviour, IPointerClickHandler
    {
        private SaveListView saveList;
        private Popup popup;

        private void Awake()
        {
            popup = GetComponentInParent<Popup>();
            saveList = popup.gameObject.GetComponentInChildren<SaveListView>();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // If nothing is selected, or the label trims to empty, the click does nothing and the
            // popup stays open.
            string saveName = saveList.SelectedItem != null ? saveList.SelectedItem.Text.Trim() : string.Empty;

            // saveName이 공백이 아니라면 불러오고, 창을 닫는다.
            if (!saveName.Equals(string.Empty))
            {
                SaveManager.Instance.OnLoadClick(saveName);
                popup.Close();
            }
        }
    }
}
