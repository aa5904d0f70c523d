/*
 * Gives a mob a web shot ability. WebShot enters the Ability3 state and plays its start sound when
 * no state from Ability1 to Ability3 is active, and UpdateAnimator drives the WebShot animator
 * bool from that state. ApplyWebShot plays the used sound, attaches the effect prefabs one unit
 * lower, and spawns a web projectile above the character. SpawnProjectile links that projectile to
 * the current weapon and this owner, then sends it in the facing direction.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine 
{
    public class CharacterWebShot : CharacterAbility
    {
        public float AbilityCooldown;
        public List<GameObject> Effects;
        public List<GameObject> EffectsOnEnemy;
        public GameObject WebShotProjectile;
        public float Damage = 50;

        #region transform

        public override string HelpBoxText()
        {
            return "MOB ABILITY - Web Shot";
        }

        public virtual void WebShot()
        {
            // Ability3 is in the blocked list, so a shot already in progress cannot be restarted.
            if (!AbilityPermitted
                || !IsOurStateOkay()
                || _movement.CurrentState == CharacterStates.MovementStates.Ability1
                || _movement.CurrentState == CharacterStates.MovementStates.Ability2
                || _movement.CurrentState == CharacterStates.MovementStates.Ability3
                )
                return;

            _movement.ChangeState(CharacterStates.MovementStates.Ability3);
            PlayAbilityStartSfx();
        }

        public void ApplyWebShot()
        {
            PlayAbilityUsedSfx();
            SetParticleEffects();
            // Facing right, a character at (0, 0, 0) spawns the projectile at (-1, 2, 0); facing
            // left, at (1, 2, 0).
            SpawnProjectile(this.transform.position + Vector3.up * 2.0f + ((_character.IsFacingRight)?Vector3.left:Vector3.right), true);
        }

        protected virtual void EndWebShot()
        {
            base.EndAbility();
        }

        public virtual void SetParticleEffects()
        {
            if (Effects != null)
            {
                foreach (GameObject spell in Effects)
                {
                    GameObject EffectInstance;
                    EffectInstance = Instantiate(spell);
                    EffectInstance.transform.SetParent(this.GetComponentInParent<Character>().gameObject.transform, false);
                    int direction = 1;
                    if (this.GetComponentInParent<Character>().IsFacingRight == false)
                    {
                        direction = -1;
                    }

                    // Each effect is moved one world unit down after being parented to the
                    // character.
                    EffectInstance.transform.position += new Vector3(0 * direction, -1, 0);

                }

            }

        }

        #endregion

        #region Animator

        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter("WebShot", AnimatorControllerParameterType.Bool);
        }

        public override void UpdateAnimator()
        {
            MMAnimator.UpdateAnimatorBool(_animator, "WebShot", (_movement.CurrentState == CharacterStates.MovementStates.Ability3), _character._animatorParameters);    
        }

        #endregion

        public virtual GameObject SpawnProjectile(Vector3 spawnPosition, bool triggerObjectActivation = true)
        {

            GameObject nextProjectile = null;
            

            nextProjectile = Instantiate(WebShotProjectile);
            

            if (nextProjectile == null) { return null; }
            // Projectile prefabs must carry a PoolableObject; without one an exception naming this
            // object is thrown.
            if (nextProjectile.GetComponent<PoolableObject>() == null)
            {
                throw new Exception(gameObject.name + " is trying to spawn objects that don't have a PoolableObject component.");
            }
            nextProjectile.transform.position = spawnPosition;

            Projectile projectile = nextProjectile.GetComponent<Projectile>();

            // Weapon and owner are set before activation, so they are already in place when the
            // object becomes active.
            if (projectile != null)
            {
                projectile.SetWeapon(this._chsw.CurrentWeapon);
                projectile.SetOwner(this.gameObject);
            }

            nextProjectile.gameObject.SetActive(true);

            if (projectile != null)
            {
                // The direction is transform.right flipped by facing, so a left-facing character
                // sends it along negative transform.right.
                projectile.SetDirection(this.transform.right * (float)(_character.IsFacingRight ? 1 : -1), transform.rotation, _character.IsFacingRight); 
            }

            if (triggerObjectActivation && (nextProjectile.GetComponent<PoolableObject>() != null))
            {
                nextProjectile.GetComponent<PoolableObject>().TriggerOnSpawnComplete();
            }
            return nextProjectile;
        }
    }
}
