/*
 * A button that opens or closes an inspector-assigned Popup. At Start its grandparent object is
 * hidden unless the loader type is Game, the reverse of SavePrefabBtn's rule.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CharacterEditor
{
    public class TogglePopup : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private Popup popup;

        private void Start()
        {
            if (LoaderManager.Instance.Type != LoaderManager.LoaderType.Game)
            {
                transform.parent.parent.gameObject.SetActive(false);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            popup.Toggle();
        }
    }
}
