/*
 * Throw enters the Ability3 movement state and plays the start sound. ApplyMeteor later spawns the
 * particle effects and one Meteor projectile at a random point ahead of the caster, raised by
 * MeteorHeight, then clears the "ShootAnimOverride" animator bool. The horizontal reach comes from
 * an AIShootOnSightExtended component on the same object, which must be present. The "Meteor"
 * animator bool follows the Ability3 state.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.CorgiEngine {
	public class CharacterGoblinMeteor : CharacterAbility {

		public float AbilityCastTime;

        public List<GameObject> Effects;

        public GameObject Meteor;

        /// <summary>
        /// Added to the caster's y, so the meteor appears this many units above the caster.
        /// </summary>
        public float MeteorHeight = 6;

		public virtual void Throw()
	    {
	        // if the ability is unauthorized (no ammo, on cooldown, not grounded, etc), we do nothing and exit
	        if ((!AbilityPermitted) // if the ability is not permitted
	            || (!IsOurStateOkay()) || (_movement.CurrentState == CharacterStates.MovementStates.Ability1) || (_movement.CurrentState == CharacterStates.MovementStates.Ability2) || (_movement.CurrentState == CharacterStates.MovementStates.Ability3))
	        {
	            return;
	        }

	        // Ability4 is not in the guard, so a throw can start from that state.
	        _movement.ChangeState(CharacterStates.MovementStates.Ability3);
	        
	        // we play our sounds fx
	        PlayAbilityStartSfx();
	    }

        /// <summary>
        /// The spawn x is the caster's x plus a random 0 to ShootDistance in the facing direction.
        /// For example, at x 10 facing left, with ShootDistance 8 and a roll of 5, the meteor
        /// starts at x 5, MeteorHeight units above the caster.
        /// </summary>
        public void ApplyMeteor()
        {
            PlayAbilityUsedSfx();
            SetParticleEffects();

            //Throw random range
            GameObject meteor = SpawnProjectile(new Vector3(transform.position.x + (Random.Range(0, GetComponent<AIShootOnSightExtended>().ShootDistance) * (_character.IsFacingRight ? 1 : -1)), transform.position.y, transform.position.z) + Vector3.up * MeteorHeight, true);

            // Sets "ShootAnimOverride", a bool this class does not register, to false once the
            // meteor is out.
            _animator.SetBool("ShootAnimOverride", false);
        }

		/// <summary>
		/// Protected and virtual, so subclasses can invoke or extend it; it only runs EndAbility.
		/// </summary>
		protected virtual void EndThrow()
		{
            EndAbility();
        }

        public virtual void SetParticleEffects()
        {
            if (Effects != null)
            {
                foreach (GameObject effect in Effects)
                {
                    
                    GameObject explosion = Instantiate(effect);
                    explosion.transform.SetParent(GetComponentInParent<Character>().gameObject.transform, false);
                    int direction = 1;
                    if (!GetComponentInParent<Character>().IsFacingRight)
                    {
                        direction = -1;
                    }
                    // The x term is zero whichever way the character faces, so each effect only
                    // moves one unit down in world space.
                    explosion.transform.position += new Vector3(0 * direction, -1, 0);
                }
            }
        }

        protected override void InitializeAnimatorParameters()
        {
	        RegisterAnimatorParameter("Meteor", AnimatorControllerParameterType.Bool);
        }

		public override void UpdateAnimator()
	    {
	        MMAnimator.UpdateAnimatorBool(_animator, "Meteor", (_movement.CurrentState == CharacterStates.MovementStates.Ability3), _character._animatorParameters);  
	    }


        /// <summary>
        /// Unlike the projectile spawners in the other abilities, this one writes no damage value,
        /// so the Meteor prefab's own damage settings apply. The prefab must carry a PoolableObject
        /// or this throws.
        /// </summary>
        public virtual GameObject SpawnProjectile(Vector3 spawnPosition, bool triggerObjectActivation = true)
        {
            GameObject nextGameObject = Instantiate(Meteor);
            //assert that the projectile isn't null, we exit if it is
            if (nextGameObject == null)
            {
                return null;
            }
            //we check that our object is actually poolable
            if (nextGameObject.GetComponent<PoolableObject>() == null)
            {
                throw new System.Exception(gameObject.name + " is trying to spawn objects that don't have a PoolableObject component.");
            }
            nextGameObject.transform.position = spawnPosition;
            //we get the projectile and sets its parameters
            Projectile projectile = nextGameObject.GetComponent<Projectile>();
            if (projectile != null)
            {
                projectile.SetWeapon(_chsw.CurrentWeapon);
                projectile.SetOwner(gameObject);
            }
            //we activate the object
            nextGameObject.gameObject.SetActive(true);
            if (projectile != null)
            {
                // Sends the meteor along the caster's facing direction, with the flip flag set to
                // match.
                projectile.SetDirection(transform.right * (_character.IsFacingRight ? 1 : -1), transform.rotation, _character.IsFacingRight);
            }
            //we activate its poolable object component
            if (triggerObjectActivation)
            {
                if (nextGameObject.GetComponent<PoolableObject>() != null)
                {
                    // Runs only when the caller asks for it; ApplyMeteor passes true.
                    nextGameObject.GetComponent<PoolableObject>().TriggerOnSpawnComplete();
                }
            }
            return (nextGameObject);
        }

    }
}
