using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	///<summary>
	/// Add this script to an object and its Pick method will be called when the player hits that object
	///</summary>
    public class PickableGemstone : PickableItem 
    {
        public Gemstone gem;

        public GameObject Amulet;

        /// <summary>
        /// Removes this gem when it is already owned, for example after reloading the scene.
        /// </summary>
        public void Update()
        {
            if (GlobalLevelList.Instance.gemstones.Contains(gem))
            {
                Destroy(gameObject);
            }
        }

        protected override void Pick()
        {
            // Makes sure a GlobalLevelList exists before the gem is recorded.
            if (GlobalLevelList.Instance == null)
            {
                new GlobalLevelList();
            }

            GlobalLevelList.Instance.gemstones.Add(gem);

            // Amulet must be assigned and carry an AmuletManager, which fades in this gem.
            Amulet.SetActive(true);
            Amulet.GetComponent<AmuletManager>().FadeInChild(gem);

            Destroy(gameObject);
        }
    }
}
