/*
 * Clicking this object hides the nearest ancestor Popup by deactivating its GameObject directly,
 * without calling the popup's Close method.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CharacterEditor
{
    public class ClosePopup : MonoBehaviour, IPointerClickHandler
    {
        private Popup popup;

        private void Awake()
        {
            popup = GetComponentInParent<Popup>();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            popup.gameObject.SetActive(false);
        }
    }
}
