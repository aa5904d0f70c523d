using UnityEngine;
using System.Collections;
using MoreMountains.Tools;
using UnityEngine.Events;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Boss ability that moves the character forward while whirling,
	/// damaging the targets caught in its damage area.
	/// </summary>
	public class CharacterWhirlwind : CharacterAbility
	{
		public float AbilityCastTime;
		public float AbilityCooldown;
		public float Damage = 100f;
		public List<GameObject> Effects;
		public List<GameObject> EffectsOnEnemy;

		public LayerMask TargetLayerMask;

		[Header("Effect Area")]
		public Vector2 AreaSize = new Vector2(1f, 1f);
		public Vector2 AreaOffset = new Vector2(1f, 0f);
		public float ActiveDuration = 1f;
		protected Collider2D _damageArea;
		[Header("Timing")]
		public float Windup = 0f;
		protected bool _whirl1;
		protected bool _whirl2;
		public MeleeWeaponTrail mwt;

		public int WhirlWindCount;
		private int _whirlwindLeft;
		private AIShootNuntrun _characterShoot;

		public override string HelpBoxText() { return "BOSS ABILITY - Whirlwind (For Nuntrun)"; }
		/// <summary>
		/// On Init we create our damage area
		/// </summary>
		protected override void Initialization ()
		{
			
			base.Initialization ();
			// The damage area must exist before DisableDamageArea runs, because that method
			// dereferences _damageArea.
			CreateDamageArea();
			DisableDamageArea ();
			_characterShoot = GetComponent<AIShootNuntrun>();
		}

		/// <summary>
		/// Creates the whirlwind damage area.
		/// </summary>
		protected virtual void CreateDamageArea()
		{
			// The trigger is a child of the character, so it follows the character's position and
			// rotation; AreaOffset is in local space.
			GameObject areaGameObject = new GameObject();
			areaGameObject.name = this.name+"WhirlwindDamageArea";
			areaGameObject.transform.position = transform.position;
			areaGameObject.transform.rotation = transform.rotation;
			areaGameObject.transform.SetParent(this.transform);
			BoxCollider2D boxCollider = areaGameObject.AddComponent<BoxCollider2D>();
			boxCollider.offset = AreaOffset;
			boxCollider.size = AreaSize;
			_damageArea = boxCollider;
			_damageArea.isTrigger = true;
		}

		public override void ProcessAbility()
		{
			base.ProcessAbility();
			Jiggle();
			if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Ability2)
			{
				if (_character.IsFacingRight)
				{
				// Moves the character 1 unit per second toward its facing while the whirl state
				// (Ability2) lasts; the speed is fixed and AreaSize or ActiveDuration have no
				// effect on it.
				_character.transform.position += Vector3.right * 1f * Time.deltaTime;	
				}
				else
				{
	                _character.transform.position -= Vector3.right * 1f * Time.deltaTime;
				}
			}
			else
			{
				// Leaving Ability2 by any route, such as being hit or the ability ending, turns
				// the damage area off and clears both whirl flags every frame.
				DisableDamageArea();
			}

		}


		/// <summary>
		/// Called at input time, checks for conditions and inits the cast sequence
		/// </summary>
		public virtual void Whirl()
		{
			// A whirl cannot start while any of Ability1 to Ability3 is in progress, so two boss
			// abilities never overlap.
			if ( (!AbilityPermitted) || !IsOurStateOkay()
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability1)
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability2)
			|| (_movement.CurrentState == CharacterStates.MovementStates.Ability3))
			{
				return;
			}

			_movement.ChangeState(CharacterStates.MovementStates.Ability2);
			_whirlwindLeft = WhirlWindCount;
			_whirl1 = true;
			PlayAbilityStartSfx ();
		}

		private void NextWhirlwind()
		{
			if (_movement.CurrentState != CharacterStates.MovementStates.Ability2)
			{
				EndWhirl();
				return;
			}

			if (_whirlwindLeft > 0)
			{
				_whirlwindLeft -= 1;
				_whirl1 = true;
				_whirl2 = false;
				mwt._lifeTime = 0.5f;
				_movement.ChangeState(CharacterStates.MovementStates.Ability2);
			}
			else
			{
				EndWhirl();
			}
		}

		private void ApplyWhirlEffect()
		{
			// Sets the shooting AI's cooldown, which delays its next attack by AbilityCooldown
			// seconds after each whirl hit window opens.
			_characterShoot._attackCooldownLeft = AbilityCooldown;

			if (_whirl1) { _whirl1 = false; }
			
			PlayAbilityUsedSfx();
			EnableDamageArea ();
			SetParticleEffects();
		}

		private IEnumerator AbilityCasting()
		{
			yield return new WaitForSeconds (AbilityCastTime);
			EnableDamageArea ();
		}


		/// <summary>
		/// Ends the whirl and disables the damage area
		/// </summary>
		public virtual void EndWhirl()
		{
			base.EndAbility();
			DisableDamageArea ();
			if (_abilityInProgressSfx!=null)
			{
				_abilityInProgressSfx.Stop();
			}
		}

		protected virtual void EnableDamageArea()
		{
			_damageArea.enabled = true;
		}
		/// <summary>
		/// Disables the damage area and resets the whirl bools
		/// </summary>
		protected virtual void DisableDamageArea()
		{

			_damageArea.enabled = false;
			_whirl2 = false;
			_whirl1 = false;
		}

		/// <summary>
		/// Spawns the particle effects
		/// </summary>
		public virtual void SetParticleEffects()
		{
			if (Effects == null) { return; }
			foreach(GameObject effect in Effects)
			{
				GameObject spawnedEffect = Instantiate(effect);
				spawnedEffect.transform.SetParent(this.GetComponentInParent<Character>().gameObject.transform, false);
				int direction = 1;
				if (!GetComponentInParent<Character>().IsFacingRight)
				{
					direction = -1;
				}
				// The effect is placed half the area offset ahead of the character and one unit
				// lower; with AreaOffset (1, 0) facing left it moves by (-0.5, -1).
				spawnedEffect.transform.position += new Vector3(AreaOffset.x/2 * direction, AreaOffset.y-1, 0f);
			}
		}

		public virtual void OnTriggerEnter2D(Collider2D collider)
		{
			Colliding(collider);
		}

		protected virtual void Colliding(Collider2D collider)
		{
			// if this ability or its damage area is disabled, we do nothing
			if (!isActiveAndEnabled || !_damageArea.isActiveAndEnabled)
			{
				return;
			}

			if (!MMLayers.LayerInLayerMask (collider.gameObject.layer, TargetLayerMask))
			{
				return;
			}
			CharacterBossAbilityTarget characterTarget = collider.gameObject.GetComponentNoAlloc<CharacterBossAbilityTarget>();
			// if what we're colliding with isn't a characterBossAbilityTarget, we do nothing and exit
			if (characterTarget == null)	{ return; }
			StartCoroutine(DelayEffect(characterTarget, 0f));
		}

		private IEnumerator DelayEffect(CharacterBossAbilityTarget _colliderTarget, float time)
		{
			// A rolling target dodges the hit, and the damage area shuts so the same whirl cannot
			// hit it later.
			if (_colliderTarget.GetComponent<Character>().MovementState.CurrentState == CharacterStates.MovementStates.Rolling)
			{
				DisableDamageArea();
				yield break;	
			}
		    yield return new WaitForSeconds(time);
		    Camera.main.GetComponent<CameraShake>().Shake (0.15f, 0.15f);
			// The area is disabled after the first hit, so each activation damages at most one
			// target once.
			_colliderTarget.ProcessBossAbility(AbilityType.Cleave, Damage, EffectsOnEnemy, _chsw.gameObject);
			                                   DisableDamageArea();
		}

		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter ("Whirl1", AnimatorControllerParameterType.Bool);
			RegisterAnimatorParameter ("Whirl2", AnimatorControllerParameterType.Bool);

		}

		/// <summary>
		/// At the end of every cycle, we send our whirl status to the animator
		/// </summary>
		public override void UpdateAnimator()
		{
			// Both bools are forced false outside Ability2, so a stale flag cannot leave the
			// animator in a whirl pose.
			MMAnimator.UpdateAnimatorBool(_animator, "Whirl1", ((_movement.CurrentState == CharacterStates.MovementStates.Ability2) && _whirl1),_character._animatorParameters);
			MMAnimator.UpdateAnimatorBool(_animator, "Whirl2", (_movement.CurrentState == CharacterStates.MovementStates.Ability2) && _whirl2,_character._animatorParameters);
		}
	}
}
