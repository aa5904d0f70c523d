/*
 * One clickable entry in a save list, exposing its label as the save name and reporting clicks
 * through ClickHandler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace CharacterEditor
{
    public class SaveItem : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private Text text;

        public EventHandler ClickHandler;

        // Save File 이름을 설정해주거나 반환한다.
        public string Text
        {
            get { return text.text; }
            set { text.text = value; }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // With no subscriber the click is ignored; otherwise the item passes itself as sender
            // and null as the event args.
            if (ClickHandler != null)
            {
                ClickHandler(this, null);
            }
        }
    }
}
