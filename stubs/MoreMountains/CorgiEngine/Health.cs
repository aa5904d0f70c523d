// Stand-in for the Corgi Engine's Health, with the game's own members (shield, bosses, stuns, revive, combat).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public partial class Health : MonoBehaviour
    {
        public int MaximumHealth = 100;
        public int InitialHealth = 100;
        public int CurrentHealth { get; set; }
        public bool Invulnerable;
        public bool IsBoss;
        /// Percent chance that a weapon hit interrupts this character's attack.
        public float ChanceToBeInterrupted = 100f;
        public float DamageAmplifier = 1f;
        public float MagicDamageAmplifier = 1f;
        public int ShieldValue;
        public float ShieldDurationTime = 5f;
        public float DelayBeforeDestruction = 1f;
        /// The game's loot: index of the enemy's profile in LootProfiles (-1: none), dropped when it dies.
        public int LootProfileIndex = -1;
        /// The game's kill count: the kind of enemy this is, counted when it dies.
        public Monster MonsterType;
        public float RespawnDelay = 2f;
        public AudioClip HitSfx;
        public AudioClip BlockSfx;
        /// Stays true while the player takes no damage in the level.
        public bool PlayerNoHit = true;

        public delegate void OnReviveDelegate();
        public OnReviveDelegate OnRevive;

        protected Character _character;
        protected CorgiController _controller;
        /// The player's weapon hand: the attacker of everything that is not the player.
        protected CharacterHandleStaminaWeapon _chsw;
        protected AbilityType sourceAbility = AbilityType.None;
        protected AbilityType oldSource = AbilityType.None;
        protected Vector3 _respawnPosition;
        protected bool _dead;

        protected bool IsPlayer => _character != null && _character.CharacterType == Character.CharacterTypes.Player;

        /// Maximum health with the player's armour skill (+50 a point), blue boosts (+20 a point) and armour sets (+25 a tier).
        public int ModifiedMaximumHealth
        {
            get
            {
                if (!IsPlayer || GlobalLevelList.Instance == null) return MaximumHealth;
                int armor = LostKnightInventory.Instance != null ? LostKnightInventory.Instance.GetBestArmor() : 0;
                return MaximumHealth + 50 * GlobalLevelList.Instance.skills["armor"] + 20 * GlobalLevelList.Instance.Boosts[SigilType.Blue] + 25 * armor;
            }
        }

        protected virtual void Awake()
        {
            _character = GetComponent<Character>();
            _controller = GetComponent<CorgiController>();
            _respawnPosition = transform.position;
        }

        protected virtual void Start()
        {
            CurrentHealth = IsPlayer ? ModifiedMaximumHealth : InitialHealth;
            _chsw = GetComponent<CharacterHandleStaminaWeapon>();
            LevelManager level = FindObjectOfType<LevelManager>();
            if (!IsPlayer && level != null && level.Players.Count > 0)
                _chsw = level.Players[0].GetComponent<CharacterHandleStaminaWeapon>();
            UpdateHealthBar();
        }

        /// Damage from an ability: the source is recorded for this hit, then the usual damage runs.
        /// A source the hit did not use up (it ended early) is kept as oldSource, stale for the next hit.
        public virtual void Damage(int damage, GameObject instigator, AbilityType source)
        {
            oldSource = AbilityType.None;
            sourceAbility = source;
            Damage(damage, instigator, 0f, 0f, false);
            oldSource = sourceAbility;
        }

        /// Lowers health unless invulnerable, staggers the character and kills it at zero.
        public virtual void Damage(int damage, GameObject instigator, float flickerDuration, float invincibilityDuration = 0, bool NoInterrupt = false)
        {
            if (Invulnerable || _dead) return;
            float initialHealth = CurrentHealth;
            damage = (int)(damage * DamageAmplifier);
            CurrentHealth -= damage;
            if (_character != null && !NoInterrupt) Incapacitate(0.5f, false);
            ApplyDamage(damage, instigator, initialHealth);
            if (invincibilityDuration > 0 && !_dead) StartCoroutine(DamageDisabled(invincibilityDuration));
        }

        protected virtual IEnumerator DamageDisabled(float duration)
        {
            Invulnerable = true;
            yield return new WaitForSeconds(duration);
            Invulnerable = false;
        }

        /// What every hit ends with: the no-hit flag, the bar, damage over time, and death at zero.
        protected virtual void ApplyDamage(int damage, GameObject instigator, float initialHealth)
        {
            if (CurrentHealth < initialHealth && IsPlayer) PlayerNoHit = false;
            UpdateHealthBar();
            if (instigator != null && CurrentHealth > 0)
            {
                DebuffDoT dot = instigator.GetComponent<DebuffDoT>();
                if (dot != null && dot.AppliesDoT && Random.Range(0f, 100f) < dot.ChanceToProc) StartCoroutine(DamageOverTime(dot.DamagePerTick, dot.DoTDuration));
            }
            if (CurrentHealth <= 0) Kill();
        }

        protected virtual IEnumerator DamageOverTime(float damagePerTick, float duration)
        {
            for (int i = 0; i < (int)duration && !_dead; i++)
            {
                yield return new WaitForSeconds(1f);
                CurrentHealth -= (int)damagePerTick;
                UpdateHealthBar();
                if (CurrentHealth <= 0) Kill();
            }
        }

        /// Dies: the Dead condition is set at once; a player revives after RespawnDelay, anything else is destroyed after DelayBeforeDestruction.
        public virtual void Kill()
        {
            if (_dead) return;
            _dead = true;
            CurrentHealth = 0;
            UpdateHealthBar();
            if (_controller != null) _controller.SetForce(Vector2.zero);
            if (_character == null) { Destroy(gameObject, DelayBeforeDestruction); return; }
            _character.ConditionState.ChangeState(CharacterStates.CharacterConditions.Dead);
            if (IsPlayer)
            {
                if (GlobalLevelList.Instance != null)
                {
                    GlobalLevelList.Instance.LevelDeathCount++;
                    GlobalLevelList.Instance.TotalDeathCount++;
                }
                StartCoroutine(ReviveIn(RespawnDelay));
            }
            else
            {
                if (GlobalLevelList.Instance != null) GlobalLevelList.Instance.AddKill(MonsterType);
                if (LootProfileIndex >= 0) LootProfiles.Instance.Drop(LootProfiles.Instance.lootProfiles[LootProfileIndex], transform);
                Destroy(gameObject, DelayBeforeDestruction);
            }
        }

        protected virtual IEnumerator ReviveIn(float delay)
        {
            yield return new WaitForSeconds(delay);
            Revive();
        }

        /// Back at the respawn point with full health, invulnerable in the FreshRevive condition until the revive animation ends.
        public virtual void Revive()
        {
            _dead = false;
            transform.position = _respawnPosition;
            ResetHealthToMaxHealth();
            Invulnerable = true;
            _character.MovementState.ChangeState(CharacterStates.MovementStates.Idle);
            _character.ConditionState.ChangeState(CharacterStates.CharacterConditions.FreshRevive);
            if (OnRevive != null) OnRevive();
        }

        public virtual void ResetHealthToMaxHealth()
        {
            CurrentHealth = ModifiedMaximumHealth;
            UpdateHealthBar();
        }

        /// True when health is below this fraction of the maximum.
        public virtual bool LowerThan(float fraction)
        {
            return CurrentHealth < fraction * ModifiedMaximumHealth;
        }

        /// The player's bar on the HUD.
        public virtual void UpdateHealthBar()
        {
            if (IsPlayer)
                GUIManager.Instance.UpdateHealthBar(CurrentHealth, 0f, ModifiedMaximumHealth, _character.PlayerID, ShieldValue);
        }

        /// Puts the character in the Hit state for the duration; an ability in progress is only broken when told to.
        public virtual void Incapacitate(float duration, bool interruptAbilities = false)
        {
            if (_character == null || _dead) return;
            CharacterStates.MovementStates state = _character.MovementState.CurrentState;
            if (!interruptAbilities && state >= CharacterStates.MovementStates.Ability1) return;
            if (_controller != null) _controller.SetHorizontalForce(0f);
            _character.MovementState.ChangeState(CharacterStates.MovementStates.Hit);
            StopCoroutine("EndIncapacitate");
            StartCoroutine("EndIncapacitate", duration);
        }

        protected virtual IEnumerator EndIncapacitate(float duration)
        {
            yield return new WaitForSeconds(duration);
            if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Hit)
                _character.MovementState.ChangeState(CharacterStates.MovementStates.Idle);
        }

        /// The enemies that have spotted this character (its aggro), as AIWalkExtended reports them.
        protected List<Character> _inCombatWith = new List<Character>();
        public virtual void InCombatWith(Character enemy) { if (!_inCombatWith.Contains(enemy)) _inCombatWith.Add(enemy); }
        public virtual void ClearCombat(Character enemy) { _inCombatWith.Remove(enemy); }

        /// A blocked hit costs the blocker the block's stamina, less 5% per shield skill point.
        protected virtual void BlockAttack(GameObject instigator)
        {
            CharacterBlock block = GetComponent<CharacterBlock>();
            if (_chsw != null && block != null)
            {
                float skill = GlobalLevelList.Instance != null ? GlobalLevelList.Instance.skills["shield"] : 0;
                GetComponent<CharacterHandleStaminaWeapon>().CurrentStamina -= block.BlockCost * (1f - 0.05f * skill);
            }
            PlayHitSfx(BlockSfx);
        }

        /// Pushes this character away from the instigator, harder with a melee weapon's secondary force.
        protected virtual void InterruptKnockback(GameObject instigator, StaminaMeleeWeapon meleeWeapon, StaminaWeapon weapon)
        {
            if (_controller == null || instigator == null) return;
            Vector2 force = meleeWeapon != null ? meleeWeapon.SecondaryKnockbackForce : new Vector2(10f, 2f);
            float direction = Mathf.Sign(transform.position.x - instigator.transform.position.x);
            _controller.SetForce(new Vector2(direction * force.x, force.y));
        }

        /// Stops this character's own attack.
        protected virtual void Interrupt(StaminaMeleeWeapon ownWeapon, GameObject instigator)
        {
            if (ownWeapon != null) ownWeapon.DisableWeapon();
            CharacterHandleStaminaWeapon chsw = GetComponent<CharacterHandleStaminaWeapon>();
            if (chsw != null) chsw.FinishAttack();
        }

        /// A player's weapon hit is critical with 1% per maceStun point, 0.5% per red boost, +50% under the crit buff.
        protected virtual bool IsThisACriticalHit(StaminaWeapon weapon)
        {
            if (weapon == null || weapon.Owner == null || weapon.Owner.CharacterType != Character.CharacterTypes.Player || GlobalLevelList.Instance == null) return false;
            float chance = GlobalLevelList.Instance.skills["maceStun"] + 0.5f * GlobalLevelList.Instance.Boosts[SigilType.Red];
            CharacterHandleStaminaWeapon attacker = weapon.Owner.GetComponent<CharacterHandleStaminaWeapon>();
            if (attacker != null && attacker.HammerCritBuff) chance += 50f;
            return Random.Range(0f, 100f) < chance;
        }

        protected virtual void CheckForStuns(GameObject instigator)
        {
            ImpactStun stun = instigator != null ? instigator.GetComponent<ImpactStun>() : null;
            if (stun == null || !stun.Stuns || Random.Range(0f, 100f) >= stun.ChanceToProc) return;
            Incapacitate(stun.StunDuration, !IsBoss);
            SpawnEffects(stun.Effects);
        }

        protected virtual void CheckForSlows(GameObject instigator)
        {
            DebuffSlow slow = instigator != null ? instigator.GetComponent<DebuffSlow>() : null;
            CharacterHorizontalMovement movement = GetComponent<CharacterHorizontalMovement>();
            if (slow == null || movement == null || !slow.Slows || Random.Range(0f, 100f) >= slow.ChanceToProc) return;
            movement.Slow(slow.SlowAmount, slow.SlowDuration);
            SpawnEffects(slow.Effects);
        }

        protected virtual void CheckForFear(GameObject instigator)
        {
            DebuffFear fear = instigator != null ? instigator.GetComponent<DebuffFear>() : null;
            CharacterHorizontalMovement movement = GetComponent<CharacterHorizontalMovement>();
            if (fear == null || movement == null || !fear.Fears || Random.Range(0f, 100f) >= fear.ChanceToProc) return;
            movement.Fear(fear.FearDuration, transform.position.x - instigator.transform.position.x);
            SpawnEffects(fear.Effects);
        }

        protected void SpawnEffects(List<GameObject> effects)
        {
            if (effects == null) return;
            foreach (GameObject effect in effects)
                if (effect != null) Instantiate(effect).transform.SetParent(transform, false);
        }

        /// A hit wakes a sleeping rampager.
        protected virtual void WakeUp()
        {
            CharacterRampage rampage = GetComponent<CharacterRampage>();
            if (rampage != null && rampage.sleeping) rampage.EndRampage();
        }

        /// Floating number over the character (yellow for a critical hit).
        protected virtual void DamageText(int damage, bool critical)
        {
            GUIManager.Instance.FloatingText(damage.ToString(), transform, critical ? Color.yellow : Color.white);
        }

        protected virtual IEnumerator PlaySfxIn(AudioClip clip, float delay)
        {
            yield return new WaitForSeconds(delay);
            PlayHitSfx(clip);
        }

        protected virtual void PlayHitSfx(AudioClip clip = null)
        {
            if (clip == null) clip = HitSfx;
            if (clip != null) SoundManager.Instance.PlaySound(clip, transform.position);
        }

        /// The combo shield given to the player lasts ShieldDurationTime, then is gone.
        protected virtual IEnumerator ShieldDuration()
        {
            yield return new WaitForSeconds(ShieldDurationTime);
            Health shielded = _chsw != null ? _chsw.GetComponent<Health>() : this;
            shielded.ShieldValue = 0;
            shielded.UpdateHealthBar();
        }
    }
}
