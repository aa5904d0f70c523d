/*
 * Gives a character a stamina-based weapon ability: it equips one weapon instance, turns attack
 * button presses into weapon starts, and tracks stamina and conviction as two resources shown on
 * the player's GUI bars. ShootStart checks stamina, advances or resets the weapon's combo points,
 * starts the weapon and, if the weapon reports it was used, charges stamina; lowering stamina
 * starts a refill coroutine that regenerates it frame by frame. FinishAttack returns the character
 * to idle and stops the weapon, and is reached through CheckIfToFinishAttack. Conviction is gained
 * on hits, spent by callers, and decays while none is gained. Setup must run before input
 * handling, because it equips the weapon that HandleInput and the attack methods use without a
 * null check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;
using Rewired;
using System.Linq;
using UnityEngine.SceneManagement;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Add this class to a character so it can use stamina weapons.
    /// It spends stamina on attacks, refills it over time and tracks conviction.
    /// This class will call methods on the current weapon when needed.
    /// </summary>
    [AddComponentMenu("Corgi Engine/Character/Abilities/Character Handle Stamina Weapon")]
    public class CharacterHandleStaminaWeapon : CharacterAbility
    {
        /// <summary>
        /// Key for GlobalWeaponManager lookups; non-player characters take their sword and bow from
        /// it, and unless it is Entity.none, ChangeWeapon copies damage, sounds and effects from
        /// it.
        /// </summary>
        public Entity entity;

        public override string HelpBoxText()
        {
            return "This component will allow your character to pickup and use stamina using weapons. " +
            "What the weapon will do is defined in the Weapon classes. " +
            "This just describes the behaviour of the 'hand' holding the weapon, not the weapon itself. " +
            "Here you can set an initial weapon for your character to start with, allow weapon pickup, " +
            "and specify a weapon attachment (a transform inside of your character, could be just an empty child gameobject, or a subpart of your model.";
        }

        public bool CanPickupWeapons = true;

        /// Current States

        /// the current weapon
        public StaminaWeapon CurrentWeapon { get; protected set; }
        public StaminaWeapon SwordWeapon;
        public StaminaWeapon HammerWeapon;
        public StaminaWeapon BookWeapon;
        public StaminaWeapon BowWeapon;

        public Transform WeaponAttachment;
        protected float _stamina;
        protected float _conviction;
        /// <summary>
        /// Seconds since conviction was last gained. HandleInput adds frame time to it, and both
        /// GainConviction overloads reset it to 0.
        /// </summary>
        protected float _lastGainedConviction;

        /// <summary>
        /// Seconds without a conviction gain before decay starts; after that, decay repeats every
        /// second (see HandleInput).
        /// </summary>
        public float ConvictionDecayCooldown = 10;
        /// <summary>
        /// Conviction removed at each decay step, through SpendConviction, so it only affects
        /// players.
        /// </summary>
        public float ConvictionDecayRate = 20;

        public AudioClip LowStaminaSfx;
        private AudioSource _lowStaminaSource;
        /// <summary>
        /// Seconds left before the low stamina clip may play again; UpdateStaminaBar counts it
        /// down.
        /// </summary>
        protected float _lowStaminaSfxDuration;

        //Hammer damage buff
        public float DamageBuff;
        /// <summary>
        /// While true, HandleInput shows CritBuffEffect through UpdateBuffEffects.
        /// </summary>
        public bool HammerCritBuff;


        [Header("Buff effects")]
        public GameObject ShieldBuffEffect;
        public GameObject CritBuffEffect;

        protected float _fireTimer;
        protected float _secondaryHorizontalMovement;
        protected float _secondaryVerticalMovement;
        protected WeaponAim _aimableWeapon;
        protected WeaponIK _weaponIK;
        protected Transform _leftHandTarget;
        protected Transform _rightHandTarget;
        /// <summary>
        /// True while a StaminaRefill coroutine is running, so that a second stamina drop does not
        /// start another one.
        /// </summary>
        protected bool _refillingStamina;
        /// <summary>
        /// Wait before regeneration resumes; ShootStart, StaminaRefill and blocking all set it.
        /// </summary>
        protected float _staminaRefillDelay;
        protected bool _canSecondaryAttack;
        protected bool _attackLock;
        protected bool _hasShootAnimOverride;
        public bool PoisedToShoot;
        public bool PlayedHitSound;
        /// <summary>
        /// Set by InterruptAttack and consumed by FinishAttack, which then resets the combo.
        /// </summary>
        public bool _interruptAttack;

        /// the stamina value of the character
        public float CurrentStamina
        {
            get { return _stamina; }
            set
            {
                // Only a drop starts a refill, and only if none is running; a gain or an equal
                // value never starts one.
                if (value < _stamina && !_refillingStamina)
                {
                    StartCoroutine(StaminaRefill());
                }
                _stamina = value;
                UpdateStaminaBar();
                // The bar is redrawn from the raw value above, and the stored value is then
                // clamped to 0..MaxStamina.
                _stamina = Mathf.Clamp(value, 0, MaxStamina);
            }
        }

        public float Conviction
        {
            get { return _conviction; }
            set
            {
                // Clamped to 0..MaxConviction, so spending more than is held leaves 0, not a
                // negative amount.
                _conviction = value;
                _conviction = Mathf.Clamp(_conviction, 0f, MaxConviction);
            }
        }

        [Header("Stamina Params")]
        public float StaminaRefillDelay = 1f;

        float _maxStamina = 100f;
        float _maxConviction = 250f;
        public float StaminaRegenRate = 30f;
        public float StaminaRegenMultiplier = 1f;

        // max stamina including the white sigils stamina boost
        public float MaxStamina { get { return _maxStamina + 5 * GlobalLevelList.Instance.Boosts[SigilType.White]; } set { _maxStamina = Mathf.Clamp(value, 0, 100); } }
        /// <summary>
        /// The setter clamps the base to 0..250; the getter adds 5 per yellow sigil boost, so 2
        /// boosts give 250 + 10 = 260.
        /// </summary>
        public float MaxConviction { get { return _maxConviction + 5 * GlobalLevelList.Instance.Boosts[SigilType.Yellow]; } set { _maxConviction = Mathf.Clamp(value, 0, 250); } }


        /// <summary>
        /// On initialization, sets up the weapons and resources
        /// </summary>
        protected override void Initialization()
        {
            base.Initialization();
            // All weapon, stamina and GUI setup happens in Setup, so it can also be called from
            // outside.
            Setup();
        }

        /// <summary>
        /// Grabs a weapon holder, equips the initial weapon and initializes stamina, conviction and the current level.
        /// </summary>
        public void Setup()
        {
            if (GlobalLevelList.Instance == null)
            {
                new GlobalLevelList();
            }

            if (WeaponAttachment == null)
            {
                WeaponAttachment = this.transform; // if no weaponattachment is specified, we'll attach our weapons to the player
            }

            if (_animator != null)
            {
                _weaponIK = _animator.GetComponent<WeaponIK>();
            }


            // Non-player characters take their sword and bow from the weapon manager by entity,
            // and keep their own field whenever the manager's value is null.
            if (_character.CharacterType != Character.CharacterTypes.Player)
            {
                if (GlobalWeaponManager.Instance != null)
                {
                    WeaponHandler wh = GlobalWeaponManager.Instance.GetWeapon(entity);
                    if (wh.SwordWeapon != null)
                    {
                        SwordWeapon = wh.SwordWeapon;
                    }

                    if (wh.BowWeapon != null)
                    {
                        BowWeapon = wh.BowWeapon;
                    }
                }
            }

            // initial weapon equip
            if (SwordWeapon != null)
            {
                // The sword is preferred over the bow; the hammer and book fields are never
                // equipped here.
                ChangeWeapon(SwordWeapon);
            }
            else if (BowWeapon != null)
            {
                ChangeWeapon(BowWeapon);
            }

            // Stamina starts at 0, so setting 100 is a rise and starts no refill; the setter
            // clamps it to MaxStamina.
            CurrentStamina = 100;

            if (GUIManager.Instance != null && _character.CharacterType == Character.CharacterTypes.Player)
            {
                ScriptableObject.CreateInstance("LostKnightInventory");
                GUIManager.Instance.SetJetpackBar(true, _character.PlayerID);
                UpdateStaminaBar();

                LostKnightInventory.Instance.EquipOnLoad();


                GameManager.Instance.SetTimeScale(1f);
                GUIManager.Instance.SetGold("" + GlobalLevelList.Instance.unsavedCurrency);
                GUIManager.Instance.SetShards();
            }

            // conviction set to 0 on start
            Conviction = 0;
            // Spending 0 changes nothing but pushes the starting value to the player's conviction
            // bar; for non-players it returns at once.
            SpendConviction(0f); // update the bar

            // applies on player
            if (_character.CharacterType == Character.CharacterTypes.Player)
            {
                // SingleOrDefault gives null when no level matches the active scene's name, and
                // throws if more than one matches.
                GlobalLevelList.Instance.CurrentLevel =
     GlobalLevelList.Instance.LevelList.Where(l => l.sceneName == SceneManager.GetActiveScene().name).SingleOrDefault();
                GlobalLevelList.Instance.SaveGame();

                if (SteamManager.Initialized)
                {
                    string name = Steamworks.SteamFriends.GetPersonaName();
                    Debug.Log(name);
                }
                // the interuption of was falling is too much for magrath, so we disable it
                if (SceneManager.GetActiveScene().name == "The Crossing of Stars")
                {
                    GetComponent<CorgiController>().TakesFallDamage = false;
                    Debug.Log("fall damage disabled for magrath");
                }

                GlobalLevelList.Instance.LevelDeathCount = 0;
            }

            // Cached once so that FinishAttack can skip resetting an animator parameter this
            // controller lacks.
            _hasShootAnimOverride = _animator.HasParameterOfType("ShootAnimOverride", AnimatorControllerParameterType.Bool);
        }

        /// <summary>
        /// Every frame, grabs input and calls methods based on what it finds
        /// </summary>
        protected override void HandleInput()
        {
            if ((GameManager.Instance.Paused))
            {
                // if the game is paused, we do nothing
                return;
            }

            // Attack input
            if (_inputManager.ShootButton.State.CurrentState == MMInput.ButtonStates.ButtonDown && !GlobalLevelList.Instance.SuppressLeftClick)
            {
                ShootStart();
            }

            // Reload input
            if (_inputManager.ReloadButton.State.CurrentState == MMInput.ButtonStates.ButtonDown)
            {
                Reload();
            }

            // Secondary attack input
            if (_inputManager.BlockButton.State.CurrentState == MMInput.ButtonStates.ButtonDown)
            {
                SecondaryShootStart();
            }

            // While walking, the weapon is disabled every frame; ShootStart also refuses to attack
            // in this state.
            if (_movement.CurrentState == CharacterStates.MovementStates.Walking)
            {
                CurrentWeapon.DisableWeapon();
            }

            // Decay trace with the defaults: after 10 s without a gain, the counter is set back to
            // 9 and 20 conviction is removed, so one more second brings it to 10 again, giving 20
            // per second until a gain resets it to 0.
            _lastGainedConviction += Time.deltaTime;

            if (_lastGainedConviction >= ConvictionDecayCooldown)
            {
                _lastGainedConviction = ConvictionDecayCooldown - 1f;
                SpendConviction(ConvictionDecayRate);
            }

            // Runs each unpaused frame so the buff visuals follow HammerCritBuff and the health
            // shield.
            UpdateBuffEffects();
        }


        /// <summary>
        /// Each effect is optional; a null effect object is skipped.
        /// </summary>
        public void UpdateBuffEffects()
        {
            if (CritBuffEffect != null)
            {
                CritBuffEffect.SetActive(HammerCritBuff);
            }
            if (ShieldBuffEffect != null)
            {
                ShieldBuffEffect.SetActive(_health.ShieldValue > 0);
            }
        }


        /// <summary>
        /// Causes the character to start using the current weapon
        /// </summary>
        public virtual void ShootStart(bool secondary = false, float attackSpeedBuff = 0)
        {
            // if the ability is not permitted or weapon is null, we do nothing and exit
            if (
            !AbilityPermitted
            || (CurrentWeapon == null)
            || !IsOurStateOkay()
            || _movement.CurrentState == CharacterStates.MovementStates.Walking
            || _movement.CurrentState == CharacterStates.MovementStates.Ability1
            || _movement.CurrentState == CharacterStates.MovementStates.Ability2
            || _movement.CurrentState == CharacterStates.MovementStates.Ability3
            )
            {
                return;
            }

            // if there's not enough stamina, do nothing
            if ((!secondary && !CheckStamina(CurrentWeapon.StaminaCost)) ||
                (secondary && !CheckStamina(CurrentWeapon.SecondaryStaminaCost)))
                return;

            // Ends whichever attack is running before starting a new one: a secondary attack is
            // stopped and its flag cleared, otherwise the primary is stopped.
            if (CurrentWeapon.SecondaryAttack)
            {
                SecondaryShootStop();
                CurrentWeapon.SecondaryAttack = false;
            }
            else
            {
                ShootStop();
            }

            // A secondary request takes effect only for weapons that have one.
            if (CurrentWeapon.HasSecondary && secondary)
            {
                _canSecondaryAttack = true;
            }


            if (CurrentWeapon.CanCombo)
            {
                // Combo points cycle 0, 1, 2. From 2 they are reset to -1, so the increment below
                // brings them back to 0.
                if (CurrentWeapon.ComboPoints >= 2)
                {
                    ResetComboPoints();
                }
                CurrentWeapon.ComboPoints++;
                // The decay timer restarts on every attack, so the combo is reset only after
                // ComboDecayRate seconds without a new attack. Stopping by name matches the start
                // by name.
                StopCoroutine("ComboPointDecay");
                StartCoroutine("ComboPointDecay");
            }

            // A secondary attack clears the combo just increased, leaving -1, so the next primary
            // attack starts again at 0.
            if (_canSecondaryAttack)
            {
                CurrentWeapon.SecondaryAttack = true;
                ResetComboPoints();

                _canSecondaryAttack = false;
            }

            // Opens a new attack window, so GainConviction can award conviction once more.
            _gainedConvictionThisAttack = false;
            PlayedHitSound = false;
            // Stamina is charged and the Attacking state set only if the weapon reports, through
            // weaponUsedOk, that it fired.
            CurrentWeapon.WeaponStart();

            // if the weapon was used, we update the animator and spend stamina
            if (CurrentWeapon.weaponUsedOk)
            {
                UpdateAnimator();
                _movement.ChangeState(CharacterStates.MovementStates.Attacking);
                // The stamina drop goes through the CurrentStamina setter, which starts the refill
                // coroutine if none is running.
                if (CurrentWeapon.SecondaryAttack) CurrentStamina -= CurrentWeapon.SecondaryStaminaCost;
                else CurrentStamina -= CurrentWeapon.StaminaCost;
                _staminaRefillDelay = StaminaRefillDelay; //set the refill delay
                UpdateStaminaBar();
            }
        }

        /// <summary>
        /// Dispatches by weapon type: a Bow spawns its projectile, and any other type is cast to
        /// the melee weapon to resolve its hit.
        /// </summary>
        public void EventCorrelatedWeaponAttack()
        {
            // Spawn projectiles if the current weapon is a projectile weapon
            if (CurrentWeapon.StaminaWeaponType == WeaponTypes.Bow)
            {
                StaminaProjectileWeapon spw = (StaminaProjectileWeapon)CurrentWeapon;
                if (spw != null)
                {
                    spw.EventSpawnProjectile();
                }
            }
            // Do the actual attack if it's a melee weapon
            else
            {
                StaminaMeleeWeapon mw = (StaminaMeleeWeapon)CurrentWeapon;
                if (mw != null)
                {
                    mw.EventCorrelatedWeaponAttack();
                }
            }
        }

        /// <summary>
        /// -1 rather than 0, because ShootStart increments before the attack plays, so the next
        /// attack runs at combo 0.
        /// </summary>
        public void ResetComboPoints()
        {
            CurrentWeapon.ComboPoints = -1; // so the next combo is 0
        }

        /// <summary>
        /// Causes the character to stop using the weapon.
        /// </summary>
        public virtual void ShootStop()
        {
            if (!AbilityPermitted
            || (CurrentWeapon == null))
            {
                return;
            }

            // The weapon is stopped before it is disabled.
            CurrentWeapon.WeaponStop();
            CurrentWeapon.DisableWeapon();
        }

        /// <summary>
        /// Causes the character to start using the secondary weapon.
        /// </summary>
        public void SecondaryShootStart()
        {
            // Weapons without a secondary ignore the block button here.
            if (CurrentWeapon.HasSecondary) ShootStart(true);
        }

        /// <summary>
        /// Causes the character to stop using the secondary weapon.
        /// </summary>
        public void SecondaryShootStop()
        {

            // Clears a pending secondary request before stopping the weapon; weapons without a
            // secondary are left running.
            if (CurrentWeapon.HasSecondary)
            {
                _canSecondaryAttack = false;
                ShootStop();
            }
        }

        /// <summary>
        /// reset attack state
        /// </summary>
        public void InterruptAttack()
        {
            // Only flags the attack; the combo reset happens later, when FinishAttack runs.
            _interruptAttack = true;
            if (CurrentWeapon.SecondaryAttack)
            {
                CurrentWeapon.SecondaryAttack = false;
                _canSecondaryAttack = false;
            }
        }

        //X second delay on combo decay, then performs the decay
        public IEnumerator ComboPointDecay()
        {
            // Reads the delay from the weapon equipped when the coroutine starts.
            yield return new WaitForSeconds(CurrentWeapon.ComboDecayRate);
            ResetComboPoints();
        }

        public IEnumerator AttackDuration(float time)
        {
            yield break;

        }

        /// <summary>
        /// Finishes only once the movement state has left Attacking, and only for the character
        /// whose PlayerID matches the first player in LevelManager; returns whether FinishAttack
        /// ran.
        /// </summary>
        public bool CheckIfToFinishAttack()
        {

            // Characters whose PlayerID differs from that first player are never finished here.
            if (_movement.CurrentState != CharacterStates.MovementStates.Attacking && LevelManager.Instance.Players[0].PlayerID == _character.PlayerID)
            {
                FinishAttack();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Undoes the attack's animator and state changes, then stops whichever attack mode is
        /// active.
        /// </summary>
        public void FinishAttack()
        {
            // Restores normal animation speed where the controller has the parameter.
            if (_animator.HasParameterOfType("AnimSpeed", AnimatorControllerParameterType.Float))
            {
                _animator.SetFloat("AnimSpeed", 1f);
            }
            if (_hasShootAnimOverride)
            {
                _animator.SetBool("ShootAnimOverride", false);
            }

            // The duration bar component is optional on the character.
            if (GetComponent<AttackDurationBar>() != null)
            {
                GetComponent<AttackDurationBar>().HideBar();
            }

            // Leaves the Hit state alone, so a hit reaction is not cut short by the switch to
            // idle.
            if (_movement.CurrentState != CharacterStates.MovementStates.Hit)
            {
                _movement.ChangeState(CharacterStates.MovementStates.Idle);
            }

            if (CurrentWeapon.SecondaryAttack)
            {
                SecondaryShootStop();
                CurrentWeapon.SecondaryAttack = false;
            }
            else
            {
                ShootStop();
            }

            _attackLock = false;
            // After an interrupted attack the combo is reset, so the next attack opens at combo 0.
            if (_interruptAttack)
            {
                _interruptAttack = false;
                ResetComboPoints();
            }
        }

        /// <summary>
        /// True once conviction has been awarded in the current attack; ShootStart clears it.
        /// </summary>
        bool _gainedConvictionThisAttack = false;
        /// <summary>
        /// Marks the attack as already rewarded, so later GainConviction() calls in the same attack
        /// give nothing.
        /// </summary>
        public void NoConvictionForThisDamage()
        {
            _gainedConvictionThisAttack = true;
        }

        /// <summary>
        /// Adds a fixed amount with no once-per-attack check, no player check and no skill or boost
        /// scaling.
        /// </summary>
        public void GainConviction(int amount)
        {
            _lastGainedConviction = 0;

            this.Conviction += amount;

            GUIManager.Instance.UpdateConviction(Conviction, 0f, MaxConviction, _character.PlayerID);
        }

        /// <summary>
        /// Awards conviction at most once per attack, scaled by the conviction skill and yellow
        /// sigil boosts.
        /// </summary>
        public void GainConviction()
        {
            // return if already gained conviction during this weapon use (prevent someone hitting two enemies at once and gaining double)
            if (_gainedConvictionThisAttack)
            {
                return;
            }
            else
            {
                // The flag is set, and the decay timer reset, even for non-players, which then
                // return before any conviction is added.
                _gainedConvictionThisAttack = true;
            }


            _lastGainedConviction = 0;

            if (_character.CharacterType != Character.CharacterTypes.Player)
            {
                return;
            }

            // Result is truncated to a whole number, e.g. 10 generated with conviction skill 5 and
            // 2 yellow boosts: 10 × 1.2 + 2 = 14; with skill 1 and no boosts, 10.4 becomes 10.
            this.Conviction += (int)(((CurrentWeapon.ConvictionGenerated *
                                   (1 + (0.04f) * GlobalLevelList.Instance.skills["conviction"])))
                                   + GlobalLevelList.Instance.Boosts[SigilType.Yellow]
                                   );

            GUIManager.Instance.UpdateConviction(Conviction, 0f, MaxConviction, _character.PlayerID);
        }

        public void SpendConviction(float value)
        {
            // if we're not a player (an enemy for example) then we ignore conviction.
            if (_character.CharacterType != Character.CharacterTypes.Player)
            {
                return;
            }

            // The setter clamps the result at 0, so overspending leaves the bar empty, not
            // negative.
            this.Conviction -= value;

            GUIManager.Instance.UpdateConviction(Conviction, 0f, MaxConviction, _character.PlayerID);
        }

        /// <summary>
        /// Called when the associated input button is pressed, reloading is not available yet
        /// </summary>
        protected virtual void Reload()
        {
            MMDebug.DebugLogTime("reload is coming soon");
        }

        /// <summary>
        /// Sets the current weapon to a new weapon
        /// </summary>
        /// <param name="newWeapon">The weapon to replace the old one with.</param>
        public virtual void ChangeWeapon(StaminaWeapon newWeapon)
        {
            // The old instance is destroyed because every equip makes a fresh copy with
            // Instantiate.
            if (CurrentWeapon != null)
            {
                ShootStop();
                Destroy(CurrentWeapon.gameObject);
            }

            // The fields are written on the passed object before Instantiate, so the new copy
            // carries them; each value is replaced only when the manager has a non-null one.
            if (entity != Entity.none && GlobalWeaponManager.Instance != null)
            {
                // Only melee weapons take the manager's damage value.
                if (newWeapon is StaminaMeleeWeapon melee) melee.DamageCaused = GlobalWeaponManager.Instance.GetWeapon(entity).Damage;
                newWeapon.WeaponHit1 = GlobalWeaponManager.Instance.GetWeapon(entity).AttackHit != null ? GlobalWeaponManager.Instance.GetWeapon(entity).AttackHit : newWeapon.WeaponHit1;
                newWeapon.WeaponStartSfx = GlobalWeaponManager.Instance.GetWeapon(entity).AttackStart != null ? GlobalWeaponManager.Instance.GetWeapon(entity).AttackStart : newWeapon.WeaponStartSfx;
                newWeapon.EffectsOnEnemy = GlobalWeaponManager.Instance.GetWeapon(entity).EffectsOnEnemy != null ? GlobalWeaponManager.Instance.GetWeapon(entity).EffectsOnEnemy : newWeapon.EffectsOnEnemy;
                newWeapon.EffectsOnYourWeapon = GlobalWeaponManager.Instance.GetWeapon(entity).EffectsOnYourWeapon != null ? GlobalWeaponManager.Instance.GetWeapon(entity).EffectsOnYourWeapon : newWeapon.EffectsOnYourWeapon;
            }

            // Spawned at the attachment point plus the weapon's own offset.
            CurrentWeapon = Instantiate(newWeapon, WeaponAttachment.transform.position + newWeapon.WeaponAttachmentOffset, WeaponAttachment.transform.rotation);
            // Parented to the attachment so it follows the character.
            CurrentWeapon.transform.parent = WeaponAttachment.transform;
            CurrentWeapon.SetOwner(_character);
            _aimableWeapon = CurrentWeapon.GetComponent<WeaponAim>();
            if (_weaponIK != null)
            {
                _weaponIK.SetHandles(CurrentWeapon.LeftHandHandle, CurrentWeapon.RightHandHandle);
            }
            // The weapon is initialized only after its owner is set and its IK handles are
            // assigned.
            CurrentWeapon.Initialize();
            // A newly equipped weapon starts at combo -1, so its first attack plays as combo 0.
            ResetComboPoints();
            // Registers the animator parameter names of the new weapon.
            InitializeAnimatorParameters();

            // A weapon spawned while the character faces left is flipped at once to match.
            if (!_character.IsFacingRight && CurrentWeapon != null)
            {
                CurrentWeapon.FlipWeapon();
            }


        }

        /// <summary>
        /// Sets the multiplier for a fixed time, then sets it back to 1. Example: buff 1.5 with
        /// abilities skill 4 gives 1.5 × 1.2 = 1.8.
        /// </summary>
        public IEnumerator BuffWeaponDamage(float buff, float time)
        {
            DamageBuff = buff * (1 + 0.05f * GlobalLevelList.Instance.skills["abilities"]);
            yield return new WaitForSeconds(time);
            DamageBuff = 1;
        }

        /// <summary>
        /// When the character is flipped, we also flip the weapon if needed
        /// </summary>
        public override void Flip()
        {
            // The model is flipped only when the weapon requests it; the weapon itself is flipped
            // whenever one is equipped.
            if (CurrentWeapon != null)
            {
                if (CurrentWeapon.FlipWeaponOnCharacterFlip)
                {
                    CurrentWeapon.FlipWeaponModel();
                }
                CurrentWeapon.FlipWeapon();
            }
        }

        /// <summary>
        /// Adds required animator parameters to the animator parameters list if they exist
        /// </summary>
        protected override void InitializeAnimatorParameters()
        {
            // With no weapon equipped, there are no weapon parameter names to register.
            if (CurrentWeapon == null) { return; }
            RegisterAnimatorParameter(CurrentWeapon.WeaponAngleAnimationParameter, AnimatorControllerParameterType.Float);
            RegisterAnimatorParameter(CurrentWeapon.WeaponAngleRelativeAnimationParameter, AnimatorControllerParameterType.Float);

            RegisterAnimatorParameter(CurrentWeapon.IdleAnimationParameter, AnimatorControllerParameterType.Bool);
            RegisterAnimatorParameter(CurrentWeapon.StartAnimationParameter, AnimatorControllerParameterType.Bool);
            RegisterAnimatorParameter(CurrentWeapon.InUseAnimationParameter, AnimatorControllerParameterType.Bool);
            RegisterAnimatorParameter(CurrentWeapon.StopAnimationParameter, AnimatorControllerParameterType.Bool);
            RegisterAnimatorParameter(CurrentWeapon.ReloadStartAnimationParameter, AnimatorControllerParameterType.Bool);
            RegisterAnimatorParameter(CurrentWeapon.ReloadStopAnimationParameter, AnimatorControllerParameterType.Bool);
            RegisterAnimatorParameter(CurrentWeapon.ReloadAnimationParameter, AnimatorControllerParameterType.Bool);
            RegisterAnimatorParameter(CurrentWeapon.SingleUseAnimationParameter, AnimatorControllerParameterType.Trigger);

            RegisterAnimatorParameter(CurrentWeapon.WeaponCombo1Parameter, AnimatorControllerParameterType.Bool);
            RegisterAnimatorParameter(CurrentWeapon.WeaponCombo2Parameter, AnimatorControllerParameterType.Bool);
            RegisterAnimatorParameter(CurrentWeapon.WeaponSecondaryParameter, AnimatorControllerParameterType.Bool);

            // Fixed names shared by every weapon, set in UpdateAnimator and ShootStart's callers.
            RegisterAnimatorParameter("Attacking", AnimatorControllerParameterType.Bool);
            RegisterAnimatorParameter("FreshRevive", AnimatorControllerParameterType.Bool);
            RegisterAnimatorParameter("Frozen", AnimatorControllerParameterType.Bool);
        }

        /// <summary>
        /// Ends the revive condition: speed is reset and the condition set to Normal at once, while
        /// invulnerability lasts two more seconds.
        /// </summary>
        public void FinishFreshRevive()
        {
            StartCoroutine(DisableInvulnerability());
            _characterBasicMovement.ResetHorizontalSpeed();
            _character.ConditionState.ChangeState(CharacterStates.CharacterConditions.Normal);
        }

        /// <summary>
        /// Clears invulnerability after a fixed 2 second delay.
        /// </summary>
        IEnumerator DisableInvulnerability()
        {
            yield return new WaitForSeconds(2);
            _health.Invulnerable = false;
        }

        /// <summary>
        /// At the end of every cycle, we update the various animator parameters
        /// </summary>
        public override void UpdateAnimator()
        {
            if (CurrentWeapon == null)
            {
                return;
            }


            // Let's handle the movement parameters
            MMAnimator.UpdateAnimatorBool(_animator, CurrentWeapon.IdleAnimationParameter, (CurrentWeapon.WeaponState.CurrentState == Weapon.WeaponStates.WeaponIdle), _character._animatorParameters);
            // Combo 0 is shown through the start parameter, while combos 1 and 2 have their own
            // parameters below.
            MMAnimator.UpdateAnimatorBool(_animator, CurrentWeapon.StartAnimationParameter, (_character.MovementState.CurrentState == CharacterStates.MovementStates.Attacking) && CurrentWeapon.ComboPoints == 0 && !CurrentWeapon.SecondaryAttack, _character._animatorParameters);
            MMAnimator.UpdateAnimatorBool(_animator, CurrentWeapon.SingleUseAnimationParameter, (CurrentWeapon.WeaponState.CurrentState == Weapon.WeaponStates.WeaponSingleUse), _character._animatorParameters);
            MMAnimator.UpdateAnimatorBool(_animator, CurrentWeapon.InUseAnimationParameter, (CurrentWeapon.WeaponState.CurrentState == Weapon.WeaponStates.WeaponInUse), _character._animatorParameters);
            MMAnimator.UpdateAnimatorBool(_animator, CurrentWeapon.InUseAnimationParameter, (CurrentWeapon.weaponUsedOk), _character._animatorParameters);
            MMAnimator.UpdateAnimatorBool(_animator, CurrentWeapon.StopAnimationParameter, (CurrentWeapon.WeaponState.CurrentState == Weapon.WeaponStates.WeaponStop), _character._animatorParameters);
            MMAnimator.UpdateAnimatorBool(_animator, CurrentWeapon.ReloadStartAnimationParameter, (CurrentWeapon.WeaponState.CurrentState == Weapon.WeaponStates.WeaponReloadStart), _character._animatorParameters);
            MMAnimator.UpdateAnimatorBool(_animator, CurrentWeapon.ReloadAnimationParameter, (CurrentWeapon.WeaponState.CurrentState == Weapon.WeaponStates.WeaponReload), _character._animatorParameters);
            MMAnimator.UpdateAnimatorBool(_animator, CurrentWeapon.ReloadStopAnimationParameter, (CurrentWeapon.WeaponState.CurrentState == Weapon.WeaponStates.WeaponReloadStop), _character._animatorParameters);

            MMAnimator.UpdateAnimatorBool(_animator, CurrentWeapon.StartAnimationParameter, (_movement.CurrentState == CharacterStates.MovementStates.Attacking), _character._animatorParameters);

            // ComboPoints -1 sets neither combo parameter.
            MMAnimator.UpdateAnimatorBool(_animator, CurrentWeapon.WeaponCombo1Parameter, (CurrentWeapon.ComboPoints == 1), _character._animatorParameters);
            MMAnimator.UpdateAnimatorBool(_animator, CurrentWeapon.WeaponCombo2Parameter, (CurrentWeapon.ComboPoints == 2), _character._animatorParameters);
            MMAnimator.UpdateAnimatorBool(_animator, CurrentWeapon.WeaponSecondaryParameter, (CurrentWeapon.SecondaryAttack), _character._animatorParameters);
            MMAnimator.UpdateAnimatorBool(_animator, "FreshRevive", (_character.ConditionState.CurrentState == CharacterStates.CharacterConditions.FreshRevive), _character._animatorParameters);
            MMAnimator.UpdateAnimatorBool(_animator, "Frozen", (_character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Frozen), _character._animatorParameters);

            // Weapons without a WeaponAim report angles of 0.
            if (_aimableWeapon != null)
            {
                MMAnimator.UpdateAnimatorFloat(_animator, CurrentWeapon.WeaponAngleAnimationParameter, _aimableWeapon.CurrentAngle, _character._animatorParameters);
                MMAnimator.UpdateAnimatorFloat(_animator, CurrentWeapon.WeaponAngleRelativeAnimationParameter, _aimableWeapon.CurrentAngleRelative, _character._animatorParameters);
            }
            else
            {
                MMAnimator.UpdateAnimatorFloat(_animator, CurrentWeapon.WeaponAngleAnimationParameter, 0, _character._animatorParameters);
                MMAnimator.UpdateAnimatorFloat(_animator, CurrentWeapon.WeaponAngleRelativeAnimationParameter, 0, _character._animatorParameters);
            }

        }

        /// <summary>
        /// Updates the stamina bar.
        /// </summary>
        protected virtual void UpdateStaminaBar()
        {
            // Only player characters have a bar; enemies skip the bar and the sound.
            if (GUIManager.Instance != null && _character.CharacterType == Character.CharacterTypes.Player)
            {
                GUIManager.Instance.UpdateJetpackBar(CurrentStamina, 0f, MaxStamina, _character.PlayerID);


                // Low stamina is 40 % of the maximum, e.g. 40 of 100, or 46 with 3 white boosts
                // (max 115).
                if (CurrentStamina <= MaxStamina * .4f)
                {
                    // The clip replays only after its own length has been counted down, so it does
                    // not restart on every update.
                    if (LowStaminaSfx != null && _lowStaminaSfxDuration <= 0)
                    {
                        _lowStaminaSfxDuration = LowStaminaSfx.length;
                        _lowStaminaSource = SoundManager.Instance.PlaySound(LowStaminaSfx, transform.position, 0f, false);
                    }
                }
                else
                {
                    // Stops the low stamina sound as soon as stamina rises above the threshold.
                    SoundManager.Instance.StopLoopingSound(_lowStaminaSource);
                }
                // Counts down only while this method runs, in steps of the current frame time.
                if (_lowStaminaSfxDuration > 0)
                {
                    _lowStaminaSfxDuration -= Time.deltaTime;
                }
            }
        }

        protected void LowStaminaSound()
        {

        }

        /// <summary>
        /// Waits the refill delay once, then raises stamina each frame until it reaches the
        /// maximum; blocking pauses regeneration.
        /// </summary>
        protected virtual IEnumerator StaminaRefill()
        {
            _refillingStamina = true;
            _staminaRefillDelay = StaminaRefillDelay;

            yield return new WaitForSeconds(_staminaRefillDelay);

            // Each rise goes through the CurrentStamina setter, which clamps it to MaxStamina, so
            // the loop ends at the maximum.
            while (CurrentStamina < MaxStamina)
            {
                if (_movement.CurrentState != CharacterStates.MovementStates.Blocking)
                {
                    // Rate per second: 30 × multiplier × (1 + 0.03 × stamina skill + 0.02 × white
                    // boosts), e.g. skill 10 and no boosts gives 30 × 1.3 = 39.
                    CurrentStamina += Time.deltaTime * StaminaRegenRate * StaminaRegenMultiplier * (1 + (0.03f) * GlobalLevelList.Instance.skills["stamina"] + (0.02f) * GlobalLevelList.Instance.Boosts[SigilType.White]);
                }
                else
                {
                    _staminaRefillDelay = 0.5f;
                }

                UpdateStaminaBar();
                // Yielding a plain number resumes on the next frame, so Time.deltaTime above turns
                // the rate into a per-second amount.
                yield return _staminaRefillDelay;
                _staminaRefillDelay = 0;
            }

            // Cleared so that the next stamina drop can start a new refill.
            _refillingStamina = false;
        }

        /// <summary>
        /// The running buff coroutine, kept so that a new buff can stop it.
        /// </summary>
        IEnumerator regen;
        /// <summary>
        /// A new buff replaces the old one, not stacked: the multiplier and timer come from the
        /// latest call.
        /// </summary>
        public void ApplyStaminaRegenBuff(float amount, float duration)
        {
            if (regen != null)
            {
                StopCoroutine(regen);
            }
            regen = StaminaRegenBuff(amount, duration);
            StartCoroutine(regen);
        }

        /// <summary>
        /// Sets the multiplier for the duration, then returns it to 1.
        /// </summary>
        IEnumerator StaminaRegenBuff(float amount, float duration)
        {
            StaminaRegenMultiplier = amount;
            yield return new WaitForSeconds(duration);
            StaminaRegenMultiplier = 1;
        }

        /// <summary>
        /// Returns whether the given cost can be paid; it never spends stamina itself.
        /// </summary>
        public bool CheckStamina(float stam)
        {
            if (CurrentStamina >= stam)
            {
                return true;
            }
            else
            {
                // Only players get the on-screen warning.
                if (_character.CharacterType == Character.CharacterTypes.Player) GUIManager.Instance.FlashNotEnoughResource("Not enough Stamina");
                return false;
            }
        }

        /// <summary>
        /// Like CheckStamina, reads conviction without spending it.
        /// </summary>
        public bool CheckConviction(float conv)
        {
            if (Conviction >= conv)
            {
                return true;
            }
            else
            {
                // The conviction message is not flashed while attacking. The stamina check flashes
                // its message in any state, for the player only.
                if (_character.MovementState.CurrentState != CharacterStates.MovementStates.Attacking) GUIManager.Instance.FlashNotEnoughResource("Not enough Conviction");
                return false;
            }
        }
    }
}
