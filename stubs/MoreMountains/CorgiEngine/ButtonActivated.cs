// Stand-in for the Corgi Engine's ButtonActivated zone (plain: the player inside presses the use button to act).
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public class ButtonActivated : MonoBehaviour
    {
        /// When set, the action runs as soon as the player enters, with no button press.
        public bool AutoActivation;
        /// What the prompt asks the player to do ("Press E to ...").
        public string ButtonPromptText = "interact";
        /// Whether the player came in from the zone's left side.
        public bool enteredFromLeft;

        protected CharacterButtonActivation _characterButtonActivation;

        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            Character character = collider.GetComponent<Character>();
            CharacterButtonActivation buttonActivation = collider.GetComponent<CharacterButtonActivation>();
            if (character == null || character.CharacterType != Character.CharacterTypes.Player || buttonActivation == null)
                return;

            enteredFromLeft = collider.bounds.center.x < transform.position.x;
            _characterButtonActivation = buttonActivation;
            buttonActivation.InButtonActivatedZone = true;

            if (AutoActivation)
            {
                TriggerButtonAction();
                return;
            }
            ShowPrompt(collider);
        }

        protected virtual void OnTriggerExit2D(Collider2D collider)
        {
            if (_characterButtonActivation == null || collider.gameObject != _characterButtonActivation.gameObject)
                return;
            _characterButtonActivation.InButtonActivatedZone = false;
            _characterButtonActivation = null;
            HidePrompt();
        }

        /// While the player is inside, a press of the use button runs the action.
        protected virtual void LateUpdate()
        {
            if (_characterButtonActivation == null || !_characterButtonActivation.AbilityPermitted)
                return;
            if (InputManager.Instance.UseButton.State.CurrentState == MMInput.ButtonStates.ButtonDown)
                TriggerButtonAction();
        }

        public virtual void TriggerButtonAction()
        {
        }

        public virtual void ShowPrompt(Collider2D atCollider = null)
        {
            GUIManager.Instance.ShowPressKeyText(ButtonPromptText);
        }

        public virtual void HidePrompt()
        {
            GUIManager.Instance.HidePressKeyText();
        }
    }
}
