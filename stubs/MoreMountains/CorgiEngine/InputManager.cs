// Stand-in for the Corgi Engine InputManager (key-bound buttons and movement axes of the player).
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public partial class InputManager : Singleton<InputManager>
    {
        public Vector2 Threshold = new Vector2(0.1f, 0.4f);
        public Vector2 PrimaryMovement;
        public List<MMInput.IMButton> ButtonList;

        public MMInput.IMButton JumpButton, DashButton, ShootButton, ReloadButton, BlockButton, SwapButton,
            Ability1Button, Ability2Button, Ability3Button, Ability4Button, Ability5Button, UseButton, PauseButton;

        protected override void Awake()
        {
            base.Awake();
            InitializeButtons();
            if (GlobalLevelList.Instance != null) LoadKeybindings();
        }

        protected virtual void InitializeButtons()
        {
            // Each button here holds a default key and an alternate key code. In the Corgi Engine,
            // buttons are instead read through input axes whose names start with the player ID.
            ButtonList = new List<MMInput.IMButton>
            {
                (JumpButton = new MMInput.IMButton("Jump", KeyCode.Space, KeyCode.W)),
                (DashButton = new MMInput.IMButton("Dash", KeyCode.LeftShift, KeyCode.LeftControl)),
                (ShootButton = new MMInput.IMButton("Shoot", KeyCode.Mouse0, KeyCode.J)),
                (BlockButton = new MMInput.IMButton("Block", KeyCode.Mouse1, KeyCode.K)),
                (SwapButton = new MMInput.IMButton("Swap", KeyCode.Q, KeyCode.None)),
                (ReloadButton = new MMInput.IMButton("Reload", KeyCode.R, KeyCode.None)),
                (Ability1Button = new MMInput.IMButton("Ability1", KeyCode.Alpha1, KeyCode.None)),
                (Ability2Button = new MMInput.IMButton("Ability2", KeyCode.Alpha2, KeyCode.None)),
                (Ability3Button = new MMInput.IMButton("Ability3", KeyCode.Alpha3, KeyCode.None)),
                (Ability4Button = new MMInput.IMButton("Ability4", KeyCode.Alpha4, KeyCode.None)),
                (Ability5Button = new MMInput.IMButton("Ability5", KeyCode.Alpha5, KeyCode.None)),
                (UseButton = new MMInput.IMButton("UseButton", KeyCode.E, KeyCode.None)),
                (PauseButton = new MMInput.IMButton("Pause", KeyCode.Escape, KeyCode.None)),
            };
        }

        protected virtual void Update()
        {
            // Movement comes from the plain "Horizontal" and "Vertical" axes, with WASD and arrow
            // keys as a fallback. The Corgi Engine InputManager instead reads axes named after the
            // player ID, such as "Player1_Horizontal".
            PrimaryMovement = new Vector2(Axis("Horizontal", KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow),
                                          Axis("Vertical", KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow));
            foreach (MMInput.IMButton button in ButtonList) button.UpdateState();
        }

        static float Axis(string axis, KeyCode plus, KeyCode plusAlt, KeyCode minus, KeyCode minusAlt)
        {
            float value = Input.GetAxis(axis);
            if (value != 0f) return value;
            return (Input.GetKey(plus) || Input.GetKey(plusAlt) ? 1f : 0f) - (Input.GetKey(minus) || Input.GetKey(minusAlt) ? 1f : 0f);
        }

        /// The button with this name, or null.
        public MMInput.IMButton GetButton(string name)
        {
            return ButtonList.Find(b => b.ButtonID == name);
        }

        public KeyCode GetButtonKeyCode(string name) { return GetButton(name).ButtonKeyCode; }
        public KeyCode GetButtonKeyCodeAlt(string name) { return GetButton(name).ButtonKeyCodeAlt; }

        /// Restores every button's default keys.
        public void ResetButtons()
        {
            foreach (MMInput.IMButton button in ButtonList) button.ResetKeys();
        }

        /// Applies GlobalLevelList.Keybindings, named as SaveKeybindings writes them ("Roll" is the Dash button, "...Alt" the alternate key).
        public void LoadKeybindings()
        {
            if (GlobalLevelList.Instance.Keybindings == null) return;
            foreach (KeyValuePair<string, KeyCode> binding in GlobalLevelList.Instance.Keybindings)
            {
                bool alt = binding.Key.EndsWith("Alt");
                string name = alt ? binding.Key.Substring(0, binding.Key.Length - 3) : binding.Key;
                MMInput.IMButton button = GetButton(name == "Roll" ? "Dash" : name);
                if (button == null) continue;
                if (alt) button.ButtonKeyCodeAlt = binding.Value;
                else button.ButtonKeyCode = binding.Value;
            }
        }
    }
}
