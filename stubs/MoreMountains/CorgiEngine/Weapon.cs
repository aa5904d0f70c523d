// Stand-in for the Corgi Engine's Weapon: owner, use state, start/stop and flipping.
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public partial class Weapon : MonoBehaviour
    {
        public enum WeaponStates { WeaponIdle, WeaponStart, WeaponInUse, WeaponSingleUse, WeaponStop, WeaponReloadStart, WeaponReload, WeaponReloadStop }

        public float TimeBetweenUses = 0f;
        public Vector3 WeaponAttachmentOffset;
        public bool FlipWeaponOnCharacterFlip = true;
        public GameObject WeaponModel;
        public Transform LeftHandHandle;
        public Transform RightHandHandle;
        public AudioClip WeaponStartSfx;
        public AudioClip WeaponHit1, WeaponHit2, WeaponHit3, WeaponHitSecondary;
        public float hitSfxDelay1, hitSfxDelay2, hitSfxDelay3;
        public List<GameObject> EffectsOnEnemy;
        public List<GameObject> EffectsOnYourWeapon;

        public string IdleAnimationParameter = "Idle";
        public string StartAnimationParameter = "Attacking";
        public string InUseAnimationParameter = "WeaponInUse";
        public string SingleUseAnimationParameter = "WeaponSingleUse";
        public string StopAnimationParameter = "WeaponStop";
        public string ReloadStartAnimationParameter = "ReloadStart";
        public string ReloadAnimationParameter = "Reload";
        public string ReloadStopAnimationParameter = "ReloadStop";
        public string WeaponAngleAnimationParameter = "WeaponAngle";
        public string WeaponAngleRelativeAnimationParameter = "WeaponAngleRelative";
        public string WeaponCombo1Parameter = "Combo1";
        public string WeaponCombo2Parameter = "Combo2";
        public string WeaponSecondaryParameter = "SecondaryAttack";

        public Character Owner { get; protected set; }
        public MMStateMachine<WeaponStates> WeaponState;

        protected float _lastUseTime = float.NegativeInfinity;

        public virtual void Initialize()
        {
            WeaponState = new MMStateMachine<WeaponStates>();
            WeaponState.ChangeState(WeaponStates.WeaponIdle);
        }

        public virtual void SetOwner(Character newOwner) { Owner = newOwner; }

        /// Starts a use: the check runs at once and, when it passes, the weapon is used.
        public virtual void WeaponStart()
        {
            if (WeaponState == null) Initialize();
            // The use check and the use happen at once in this call. The Corgi Engine Weapon
            // instead moves through its states frame by frame, including delays before and between
            // uses and reload states.
            WeaponState.ChangeState(WeaponStates.WeaponStart);
            if (WeaponUseCheck()) WeaponUse();
            else WeaponState.ChangeState(WeaponStates.WeaponIdle);
        }

        /// A use is allowed once TimeBetweenUses has passed since the last one and while the owner can act.
        protected virtual bool WeaponUseCheck()
        {
            if (Owner != null && Owner.ConditionState.CurrentState != CharacterStates.CharacterConditions.Normal) return false;
            return Time.time - _lastUseTime >= TimeBetweenUses;
        }

        protected virtual void WeaponUse()
        {
            _lastUseTime = Time.time;
            WeaponState.ChangeState(WeaponStates.WeaponInUse);
            if (WeaponStartSfx != null) SoundManager.Instance.PlaySound(WeaponStartSfx, transform.position);
        }

        public virtual void WeaponStop()
        {
            if (WeaponState == null) Initialize();
            WeaponState.ChangeState(WeaponStates.WeaponStop);
        }

        protected virtual void LateUpdate()
        {
            if (WeaponState != null && WeaponState.CurrentState == WeaponStates.WeaponStop) WeaponState.ChangeState(WeaponStates.WeaponIdle);
        }

        public virtual void FlipWeapon() { }

        public virtual void FlipWeaponModel()
        {
            if (WeaponModel == null) return;
            Vector3 s = WeaponModel.transform.localScale;
            WeaponModel.transform.localScale = new Vector3(-s.x, s.y, s.z);
        }
    }
}
