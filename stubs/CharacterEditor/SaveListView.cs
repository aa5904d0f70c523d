// Stand-in for the character-editor kit's SaveListView (the saved characters as SaveItem rows, one selected).
using System;
using UnityEngine;

namespace CharacterEditor
{
    public class SaveListView : MonoBehaviour
    {
        public SaveItem ItemPrefab;
        public Transform Content;

        public SaveItem SelectedItem { get; private set; }
        public event EventHandler ChangeSelectedItemHandler;

        private void OnEnable()
        {
            Refresh();
        }

        /// <summary>Rebuilds the rows from the saves on disk; nothing stays selected.</summary>
        public void Refresh()
        {
            foreach (Transform row in Content)
                Destroy(row.gameObject);
            SelectedItem = null;
            foreach (string saveName in SaveManager.SaveNames())
            {
                SaveItem item = Instantiate(ItemPrefab, Content);
                item.Text = saveName;
                item.ClickHandler += OnItemClick;
            }
        }

        private void OnItemClick(object sender, EventArgs e)
        {
            SelectedItem = (SaveItem)sender;
            ChangeSelectedItemHandler?.Invoke(this, EventArgs.Empty);
        }
    }
}
