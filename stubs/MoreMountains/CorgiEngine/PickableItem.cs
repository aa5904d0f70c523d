// Stand-in for the Corgi Engine's PickableItem (plain: the player's collider entering picks it, or shows a prompt).
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public class PickableItem : MonoBehaviour
    {
        /// When set, the player must press the use button inside the item to pick it.
        public bool RequiresActionToPickup;
        /// Seconds before the item can be picked; subclasses count it down.
        public float ActiveDelay;
        public AudioClip PickSfx;

        protected Collider2D _collider;
        protected Character _character;
        protected CharacterButtonActivation _characterButtonActivation;

        public virtual void OnTriggerEnter2D(Collider2D collider)
        {
            _collider = collider;
            if (ActiveDelay > 0f || !CheckIfPickable())
                return;

            if (RequiresActionToPickup)
            {
                Character character = collider.GetComponent<Character>();
                CharacterButtonActivation characterButtonActivation = collider.GetComponent<CharacterButtonActivation>();
                if (!CheckConditions(character, characterButtonActivation))
                    return;
                _characterButtonActivation = characterButtonActivation;
                characterButtonActivation.InButtonActivatedZone = true;
                characterButtonActivation.PickableItemZone = this;
                ShowPrompt();
                return;
            }

            PickItem();
        }

        protected virtual void OnTriggerExit2D(Collider2D collider)
        {
            if (_characterButtonActivation == null || collider.gameObject != _characterButtonActivation.gameObject)
                return;
            _characterButtonActivation.InButtonActivatedZone = false;
            if (_characterButtonActivation.PickableItemZone == this)
                _characterButtonActivation.PickableItemZone = null;
            _characterButtonActivation = null;
            HidePrompt();
        }

        /// While the player who was prompted stays inside, a press of the use button picks the item.
        protected virtual void LateUpdate()
        {
            if (_characterButtonActivation == null || _characterButtonActivation.PickableItemZone != this || !_characterButtonActivation.AbilityPermitted)
                return;
            if (InputManager.Instance.UseButton.State.CurrentState != MMInput.ButtonStates.ButtonDown)
                return;
            _characterButtonActivation.InButtonActivatedZone = false;
            _characterButtonActivation.PickableItemZone = null;
            _characterButtonActivation = null;
            HidePrompt();
            PickItem();
        }

        public virtual void PickItem()
        {
            Effects();
            MMEventManager.TriggerEvent(new PickableItemEvent(this));
            Pick();
        }

        /// Only a player character can pick items.
        protected virtual bool CheckIfPickable()
        {
            _character = _collider.GetComponent<Character>();
            return _character != null && _character.CharacterType == Character.CharacterTypes.Player;
        }

        /// An action pickup needs a character that can use buttons.
        protected virtual bool CheckConditions(Character character, CharacterButtonActivation characterButtonActivation)
        {
            return character != null && characterButtonActivation != null && characterButtonActivation.AbilityPermitted;
        }

        protected virtual void Effects()
        {
            if (PickSfx != null)
                SoundManager.Instance.PlaySound(PickSfx, transform.position);
        }

        protected virtual void Pick()
        {
        }

        public virtual void ShowPrompt()
        {
            GUIManager.Instance.ShowPressKeyText("pick up");
        }

        public virtual void HidePrompt()
        {
            GUIManager.Instance.HidePressKeyText();
        }
    }
}
