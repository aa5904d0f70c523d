using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    ///<summary>
    /// Add this script to an object and its Pick method will be called when the player hits that object
    ///</summary>
    public class PickableScroll : PickableItem 
    {
        private ScrollType st;
        /// <summary>
        /// _COUT_ means "no fixed type": the scroll then rolls a random one.
        /// </summary>
        public ScrollType type = ScrollType._COUT_;

        public void Start()
        {
            // Random.Range with ints excludes the maximum, so this yields one of enum values 0 to
            // 3.
            st = (ScrollType)Random.Range(0, 4);

            // A type set in the Inspector overrides the roll.
            if (type != ScrollType._COUT_)
                st = type;
        }

        /// <summary>
        /// Override the pick action to give the scroll to the player
        /// </summary>
        protected override void Pick()
        {
            Effects ();
            // The first player must have a CharacterUseScroll component.
            LevelManager.Instance.Players[0].GetComponent<CharacterUseScroll>().GetScroll(st);
            Debug.Log("Got scroll " + st);

            Destroy(this.gameObject);
        }

        public override void ShowPrompt()
        {
            // A type outside the four named ones leaves the prompt empty.
            string scroll = "";
            if (st == ScrollType.Lightbolt)
                scroll = "pick up Lightbolt Scroll";
            if (st == ScrollType.SealFaith)
                scroll = "pick up Seal of Faith Scroll";
            if (st == ScrollType.SealVigor)
                scroll = "pick up Seal of Vigor Scroll";
            if (st == ScrollType.LayOnHands)
                scroll = "pick up Lay on Hands Scroll";

            GUIManager.Instance.ShowPressKeyText(scroll);
        }
    }
}
