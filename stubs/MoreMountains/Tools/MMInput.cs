// Stand-in for the MoreMountains.Tools MMInput (button states and the key-bound input button).
using UnityEngine;

namespace MoreMountains.Tools
{
    public class MMInput
    {
        public enum ButtonStates { Off, ButtonDown, ButtonPressed, ButtonUp }

        /// A button read from its primary and alternate keys; State.CurrentState follows them each frame.
        public class IMButton
        {
            public string ButtonID;
            public KeyCode ButtonKeyCode;
            public KeyCode ButtonKeyCodeAlt;
            public KeyCode DefaultKeyCode;
            public KeyCode DefaultKeyCodeAlt;
            public MMStateMachine<ButtonStates> State;

            public IMButton(string buttonID, KeyCode keyCode, KeyCode keyCodeAlt)
            {
                ButtonID = buttonID;
                ButtonKeyCode = DefaultKeyCode = keyCode;
                ButtonKeyCodeAlt = DefaultKeyCodeAlt = keyCodeAlt;
                State = new MMStateMachine<ButtonStates>();
            }

            public void ResetKeys()
            {
                ButtonKeyCode = DefaultKeyCode;
                ButtonKeyCodeAlt = DefaultKeyCodeAlt;
            }

            /// Reads the two keys once a frame: down, held, released or off.
            public void UpdateState()
            {
                if (Key(Input.GetKeyDown)) State.ChangeState(ButtonStates.ButtonDown);
                else if (Key(Input.GetKey)) State.ChangeState(ButtonStates.ButtonPressed);
                else if (Key(Input.GetKeyUp)) State.ChangeState(ButtonStates.ButtonUp);
                else State.ChangeState(ButtonStates.Off);
            }

            bool Key(System.Func<KeyCode, bool> read)
            {
                return (ButtonKeyCode != KeyCode.None && read(ButtonKeyCode))
                    || (ButtonKeyCodeAlt != KeyCode.None && read(ButtonKeyCodeAlt));
            }
        }
    }
}
