/*
 * Lets a boss spit a fireball projectile. Fireball only puts the boss into Ability2, and only when
 * none of Ability1 to Ability4 is active. ApplyFireball plays sound, spawns effects, refreshes the
 * animator and spawns the projectile two units above the boss. SpawnProjectile creates a fresh
 * instance of the prefab on each call. It requires a PoolableObject on it, gives any Projectile
 * the boss's current weapon and owner, activates it, and only then sets its direction.
 */
using System;
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public class CharacterCerberusFireball : CharacterAbility
    {
        public float AbilityCastTime;
        public float Damage = 50;

        public System.Collections.Generic.List<GameObject> Effects;
        public System.Collections.Generic.List<GameObject> EffectsOnEnemy;
        
        /// <summary>
        /// The prefab must have a PoolableObject, or SpawnProjectile throws; a Projectile component
        /// is optional.
        /// </summary>
        public GameObject FireballProjectile;

        public override string HelpBoxText()
        {
            return ("BOSS ABILITY - Spit Fireball");
        }
        
        public virtual void Fireball()
        {
            // Ability4 is refused here too, along with Ability1 to Ability3.
            if (!AbilityPermitted || !IsOurStateOkay() ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability1 ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability2 ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability3 ||
                _movement.CurrentState == CharacterStates.MovementStates.Ability4)
            {
                return;
            }

            // Ability2 is the state that UpdateAnimator maps to the Fireball bool.
            _movement.ChangeState(CharacterStates.MovementStates.Ability2);
            PlayAbilityStartSfx();
        }
        
        public void ApplyFireball()
        {
            PlayAbilityUsedSfx();
            SetParticleEffects();
            // Pushes the Fireball bool at once, instead of waiting for the end of the ability
            // cycle.
            UpdateAnimator();
            // Vector3.up*2 lifts the spawn point two world units above the boss's pivot, for
            // example from (5,0,0) to (5,2,0).
            SpawnProjectile(transform.position + (Vector3.up*2), true);
        }
        
        protected virtual void EndFireball()
        {
            EndAbility();
        }
        
        public virtual void SetParticleEffects()
        {
            if (Effects != null)
            {
                foreach (GameObject effect in Effects)
                {
                    GameObject particleEffect = Instantiate(effect);
                    particleEffect.transform.SetParent(GetComponentInParent<Character>().gameObject.transform, false);
                    int directionMultiplier = 1;
                    if (!GetComponentInParent<Character>().IsFacingRight) directionMultiplier = -1;
                    // The x offset is 0 times the direction, so each effect keeps the local
                    // position that SetParent gave it.
                    particleEffect.transform.position += new Vector3(0 * directionMultiplier, 0, 0);
                }
            }
        }
        
        #region Animations

        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("Fireball", AnimatorControllerParameterType.Bool);
        }

        public override void UpdateAnimator()
        {
            MMAnimator.UpdateAnimatorBool(_animator, "Fireball",
                ((_movement.CurrentState == CharacterStates.MovementStates.Ability2)),
                _character._animatorParameters);
        }

        #endregion
        
        public virtual GameObject SpawnProjectile(Vector3 spawnPosition, bool triggerObjectActivation = true)
        {
            /// we instantiate the object
            GameObject nextGameObject = Instantiate(FireballProjectile);

            if (nextGameObject == null) { return null; }

            // Halts the spawn with an exception that names this boss object.
            if (nextGameObject.GetComponent<PoolableObject>() == null)
            {
                throw new Exception(gameObject.name + " is trying to spawn objects that don't have a PoolableObject component.");
            }

            /// we position the object
            nextGameObject.transform.position = spawnPosition;
            /// we set its direction
            Projectile projectile = nextGameObject.GetComponent<Projectile>();
            // Weapon and owner are set while the object is still inactive, before SetActive.
            if (projectile != null)
            {
                projectile.SetWeapon(_chsw.CurrentWeapon);
                projectile.SetOwner(gameObject);
            }
            /// we activate the object
            nextGameObject.gameObject.SetActive(true);
            if (projectile != null)
            {
                // Facing right sends the projectile along transform.right, and facing left along
                // its negation.
                projectile.SetDirection(transform.right * (_character.IsFacingRight ? 1 : -1), transform.rotation, _character.IsFacingRight);
            }
            // Passing false skips the PoolableObject spawn-complete notification.
            if (triggerObjectActivation)
            {
                if (nextGameObject.GetComponent<PoolableObject>() != null)
                {
                    nextGameObject.GetComponent<PoolableObject>().TriggerOnSpawnComplete();
                }
            }
            return nextGameObject;
        }
    }
}
