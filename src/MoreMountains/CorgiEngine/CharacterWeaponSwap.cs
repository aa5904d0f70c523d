/*
 * Toggles the player between two weapon sets, keeping the visible models, the blocking ability and
 * the stamina weapon handler's current weapon in step with the chosen type. SwapWeapons switches
 * ActiveWeapon between WeaponSet1 and WeaponSet2, but only while grounded, not feared, and idle or
 * walking. UpdateWeaponVisuals then hides every model, disables CharacterBlock, and re-enables the
 * models, sound and handler weapon for Sword, Hammer or Book. HideWeapons and ShowWeapons save and
 * restore the type through oldWeapon, so they must be called in that order.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Add this class to a character and it'll be able to swap between its two weapon sets
    /// </summary>
    [AddComponentMenu("Corgi Engine/Character/Abilities/CharacterWeaponSwap")]
    [RequireComponent (typeof(CharacterHandleStaminaWeapon))]
    public class CharacterWeaponSwap : CharacterAbility
    {

        public GameObject Sword;
        public GameObject Shield;
        public GameObject Hammer;
        public GameObject Mace;
        public GameObject Book;
        public WeaponTypes WeaponSet1;
        public WeaponTypes WeaponSet2 = WeaponTypes.Hammer;

        /// <summary>
        /// The type currently shown; Initialization applies whatever value it holds at start.
        /// </summary>
        public WeaponTypes ActiveWeapon;

        protected CharacterHandleStaminaWeapon _weaponHandler;

        public AudioClip SwapSwordSfx;
        public AudioClip SwapHammerSfx;
        public AudioClip SwapBookSfx;

        /// <summary>
        /// Type saved by HideWeapons for ShowWeapons to restore.
        /// </summary>
        private WeaponTypes oldWeapon;


        public override string HelpBoxText()
        {
            return "Ability to swap weapons. Used for the player only.";
        }

        protected override void Initialization()
        {
            base.Initialization();

            // The search covers this object and its parents; RequireComponent ensures a handler
            // exists on this object.
            _weaponHandler = GetComponentInParent<CharacterHandleStaminaWeapon>();
            // Applying the starting weapon also plays its swap sound.
            UpdateWeaponVisuals();
        }

        public override void ProcessAbility()
        {
            base.ProcessAbility();
        }

        protected override void HandleInput()
        {
            if (_inputManager.SwapButton.State.CurrentState == MMInput.ButtonStates.ButtonDown)
            {
                SwapWeapons();
            }
        }

        public virtual void SwapWeapons()
        {
            // The final && pair forms a single condition, so any movement state other than Idle or
            // Walking refuses the swap.
            if (!AbilityPermitted
                || (_condition.CurrentState != CharacterStates.CharacterConditions.Normal)
                || _characterBasicMovement.Feared == true
                || !_controller.State.IsGrounded
                || _movement.CurrentState != CharacterStates.MovementStates.Idle && _movement.CurrentState != CharacterStates.MovementStates.Walking)
            {
                return;
            }
            // Any ActiveWeapon other than WeaponSet1, None included, switches to WeaponSet1. For
            // example, Sword and Hammer sets starting on Sword go to Hammer, then back to Sword.
            if(ActiveWeapon == WeaponSet1)
            {
                ActiveWeapon = WeaponSet2;
            }
            else
            {
                ActiveWeapon = WeaponSet1;
            }
            UpdateWeaponVisuals();
            UpdateAnimator();


        }
        /// <summary>
        /// Returns a player from Blocking to the previous state once the block button is released
        /// or the character leaves the ground; non-player characters are left alone.
        /// </summary>
        protected virtual void StopBlocking() 
        {
            if (_character.CharacterType != Character.CharacterTypes.Player)
            {
                return;
            }
            if (_movement.CurrentState == CharacterStates.MovementStates.Blocking)
            {
                if ((_inputManager.BlockButton.State.CurrentState == MMInput.ButtonStates.ButtonUp) || !_controller.State.IsGrounded)
                {
                    _movement.RestorePreviousState();
                }
            }
        }

        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("Blocking", AnimatorControllerParameterType.Bool);
        }

        public override void UpdateAnimator()
        {
            // The Blocking bool follows the movement state.
            MMAnimator.UpdateAnimatorBool(_animator, "Blocking", (_movement.CurrentState == CharacterStates.MovementStates.Blocking), _character._animatorParameters);
        }


        public void UpdateWeaponVisuals()
        {
            // Every model is hidden first so that only the pieces for the new type show; a None
            // type leaves them all hidden.
            if(Sword != null)
            {
                Sword.SetActive(false);
            }
            if(Shield != null)
            {
                Shield.SetActive(false);
            }
            if (Hammer != null)
            {
                Hammer.SetActive(false);
            }
            if (Mace != null)
            {
                Mace.SetActive(false);
            }
            if (Book != null)
            {
                Book.SetActive(false);
            }
            // Blocking is switched off for every type and switched back on only for the sword set,
            // which also shows the shield.
            if (GetComponent<CharacterBlock>() != null)
            {
                GetComponent<CharacterBlock>().AbilityPermitted = false;
            }

            if (ActiveWeapon == WeaponTypes.Sword)
            {
                if (GetComponent<CharacterBlock>() != null)
                {
                    GetComponent<CharacterBlock>().AbilityPermitted = true;
                }
                if (SwapSwordSfx != null)
                {
                    PersistentSingleton<SoundManager>.Instance.PlaySound(SwapSwordSfx, transform.position);
                }
                // Unlike the hiding step above, this branch requires Sword and Shield to be
                // assigned.
                _weaponHandler.ChangeWeapon(_weaponHandler.SwordWeapon);
                Sword.SetActive(true);
                Shield.SetActive(true);
            }
            else if (ActiveWeapon == WeaponTypes.Hammer)
            {
                _weaponHandler.ChangeWeapon(_weaponHandler.HammerWeapon);
                Hammer.SetActive(true);
                if (SwapHammerSfx != null)
                {
                    PersistentSingleton<SoundManager>.Instance.PlaySound(SwapHammerSfx, transform.position);
                }
            }
            else if (ActiveWeapon == WeaponTypes.Book)
            {
                _weaponHandler.ChangeWeapon(_weaponHandler.BookWeapon);
                // The Book set shows both the Mace and the Book models.
                Mace.SetActive(true);
                Book.SetActive(true);
                if (SwapBookSfx != null)
                {
                    PersistentSingleton<SoundManager>.Instance.PlaySound(SwapBookSfx, transform.position);
                }
            }
        }

        public void HideWeapons()
        {
            // The guard stops a second HideWeapons call from overwriting oldWeapon with None,
            // which would leave ShowWeapons nothing to restore.
            if(ActiveWeapon != WeaponTypes.None)
            {
                oldWeapon = ActiveWeapon;
                ActiveWeapon = WeaponTypes.None;
                UpdateWeaponVisuals();
            }
        }
        public void ShowWeapons()
        {
            // Restores without a check, so calling this before any HideWeapons applies oldWeapon's
            // default value.
            ActiveWeapon = oldWeapon;
            UpdateWeaponVisuals();
        }

    }
}
