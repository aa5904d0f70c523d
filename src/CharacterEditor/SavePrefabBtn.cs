/*
 * A button that asks SaveManager to save a prefab. Under the Game loader type its parent object is
 * hidden at Start, so it shows only in other modes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CharacterEditor
{
    public class SavePrefabBtn : MonoBehaviour, IPointerClickHandler
    {
        private void Start()
        {
            if(LoaderManager.Instance.Type == LoaderManager.LoaderType.Game)
            {
                transform.parent.gameObject.SetActive(false);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            SaveManager.Instance.OnSavePrefabClick();
        }
    }
}
