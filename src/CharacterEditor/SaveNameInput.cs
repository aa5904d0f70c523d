/*
 * Keeps the name input in step with the save list. Awake subscribes to the popup's SaveListView
 * selection event, and each selection change copies that item's label into this object's
 * InputField.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CharacterEditor
{
    public class SaveNameInput : MonoBehaviour
    {
        private InputField input;

        private void Awake()
        {
            input = GetComponent<InputField>();
            Popup popup = GetComponentInParent<Popup>();
            SaveListView saveList = popup.gameObject.GetComponentInChildren<SaveListView>();
            saveList.ChangeSelectedItemHandler += OnChangeSaveName;
        }

        private void OnChangeSaveName(object sender, EventArgs e)
        {
            input.text = (sender as SaveListView).SelectedItem.Text;
        }
    }
}
