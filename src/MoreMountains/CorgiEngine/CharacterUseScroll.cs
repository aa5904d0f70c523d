using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// The Ability4 button uses the held scroll, or the amulet once all gemstones are held. Both
	/// share the Ability4 state and a one-second internal cooldown.
	/// </summary>
	public class CharacterUseScroll : CharacterAbility
	{
		public int charges;

		public System.Action cbGotScroll;
		
		/// <summary>
		/// _COUT_ marks "no scroll held". UseScroll refuses while it is set, and EndUseScroll
		/// returns to it once the charges are spent.
		/// </summary>
		public ScrollType scrollType = ScrollType._COUT_;

		public float AbilityCastTime;
		public List<GameObject> Effects;

		public GameObject LightboltProjectile;
		public GameObject AmuletGO;
		private float internalCooldown;
		private bool _usingAmulet;

		public bool AmuletReady = false;

		public AudioClip AmuletStartSfx;
		public AudioClip AmuletUsedSfx;

		public GameObject AmuletUsedEffect;
		public GameObject AmuletDamageArea;

		/// <summary>
		/// Displays help text in the inspector.
		/// </summary>	
		
		public override string HelpBoxText()
		{
			return "USE SCROLL ABILITY";
		}

		/// <summary>
		/// Every frame, we check the input and use the scroll or amulet if needed
		/// </summary>
		protected override void HandleInput()
		{
			if (_inputManager.Ability4Button.State.CurrentState == MMInput.ButtonStates.ButtonDown)
			{
				// With all gemstones, the press always goes to the amulet, even if a scroll is
				// held.
				if(GlobalLevelList.Instance.HasAllGemstones()) {
					UseAmulet();
				} else {
					UseScroll();
				}
	   		}
			
			if(internalCooldown>0) {
				internalCooldown-=Time.deltaTime;
			}

			// Amulet visuals and its damage area are forced off on every input frame outside
			// Ability4, so any exit from the state hides them. Both objects must be assigned.
			if (_movement.CurrentState != CharacterStates.MovementStates.Ability4)
			{
				AmuletGO.SetActive(false);
				AmuletDamageArea.SetActive(false);
			}
		}
		
		/// <summary>
		/// Uses the current scroll
		/// </summary>
		protected virtual void UseScroll()
		{
			// if the ability is not permitted
			if ((!AbilityPermitted)
			    || (!IsOurStateOkay()) // or if our character's state (running, falling etc) doesn't allow for the ability to start
			    || (_movement.CurrentState== CharacterStates.MovementStates.Ability1)
			    || (_movement.CurrentState ==CharacterStates.MovementStates.Ability2)
			    || (_movement.CurrentState == CharacterStates.MovementStates.Ability3)
			    || scrollType == ScrollType._COUT_
			    || internalCooldown > 0)
			{
				return;
			}
			_usingAmulet = false;
			// The charge is spent on the press. The scroll is only cleared at the end of the cast,
			// so the last charge still plays its effect.
			charges--;
			// This enforces one second between uses and is counted down in HandleInput.
			internalCooldown = 1;
			_movement.ChangeState(CharacterStates.MovementStates.Ability4);
		}

		/// <summary>
		/// This replaces any held scroll with fresh charges; a Lightbolt always resets to 3. A type
		/// not listed keeps the previous charge count. cbGotScroll must have a subscriber, since
		/// invoking a null delegate throws.
		/// </summary>
		public void GetScroll(ScrollType st) {
			scrollType = st;
			switch(scrollType) {
				case ScrollType.Lightbolt : {
					charges = 3;
					break;
				}
				case ScrollType.SealFaith : {
					charges = 3;
					break;
				}
				case ScrollType.SealVigor : {
					charges = 3;
					break;
				}
				case ScrollType.LayOnHands : {
					charges = 1;
					break;
				}
				default : break;
			}
			cbGotScroll.Invoke();
		}

		/// <summary>
		/// Applies the current scroll's effect
		/// </summary>
		public void ScrollApplyEffect()
		{
			PlayAbilityStartSfx();
			switch (scrollType) {
				case ScrollType.SealFaith:
					// This grants conviction equal to the maximum, truncated to an int.
					_chsw.GainConviction ((int)_chsw.MaxConviction);
					Singleton<GUIManager>.Instance.FloatingText("Max Conviction", this.transform);
					break;
				case ScrollType.SealVigor:
					// The floating text states the 1.5 multiplier as +50%, so keep the two in
					// step.
					_chsw.ApplyStaminaRegenBuff (1.5f, 60f);
					Singleton<GUIManager>.Instance.FloatingText("+50% Stamina Regen", this.transform);
					break;
				case ScrollType.LayOnHands:
					// Health is set directly to the modified maximum, so the bar is refreshed by
					// hand.
					_health.CurrentHealth = _health.ModifiedMaximumHealth;
					_health.UpdateHealthBar ();
					Singleton<GUIManager>.Instance.FloatingText("Fully healed", this.transform);
					break;
				case ScrollType.Lightbolt:
					// The bolt spawns two units above the character.
					SpawnProjectile(transform.position + Vector3.up*2, true);
					break;
				default:
					break;
			}
			StartCoroutine(AbilityCasting());
			SetParticleEffects();
		}
		
		private IEnumerator AbilityCasting()
		{
			yield return new WaitForSeconds(AbilityCastTime);
			EndUseScroll();
		} 
		
		/// <summary>
		/// Ends the scroll use and clears the scroll once its charges are spent
		/// </summary>
		protected virtual void EndUseScroll()
		{
			// The scroll is cleared only after the cast, so UpdateAnimator still sees its type for
			// the whole animation.
			if(charges <= 0) {
				charges = 0;
				scrollType = ScrollType._COUT_;
			}
			// At the end of the shot, we change our state back to Idle
			if (_movement.PreviousState != CharacterStates.MovementStates.Hit)
			{
				_movement.ChangeState(CharacterStates.MovementStates.Idle);
			}
		}

		public void UseAmulet()
		{
			// if the ability is not permitted
			if ((!AbilityPermitted)
			    || (!IsOurStateOkay()) // or if our character's state (running, falling etc) doesn't allow for the ability to start
			    || (_movement.CurrentState== CharacterStates.MovementStates.Ability1)
			    || (_movement.CurrentState ==CharacterStates.MovementStates.Ability2)
			    || (_movement.CurrentState == CharacterStates.MovementStates.Ability3)
			    || internalCooldown > 0
				|| !AmuletReady)
			{
				return;
			}
			// This flag chooses the amulet animator bool over the scroll ones. UseScroll resets
			// it.
			_usingAmulet = true;
			AmuletGO.SetActive(true);
			internalCooldown = 1;
			_movement.ChangeState(CharacterStates.MovementStates.Ability4);
			if(AmuletStartSfx != null) {
				PersistentSingleton<SoundManager>.Instance.PlaySound(AmuletStartSfx, transform.position);
			}
		}

		public virtual void SetParticleEffects()
		{
			if(Effects != null)
			{
				foreach(GameObject Effect in Effects)
				{
					var instance = Instantiate(Effect);
					instance.transform.SetParent(GetComponentInParent<Character>().gameObject.transform, false);

					var direction = 1;
					if(!GetComponentInParent<Character>().IsFacingRight)
					{
						direction = -1;
					}
					// Effects are placed one unit forward, mirrored by facing, and one unit down.
					instance.transform.position += new Vector3(direction, -1, 0);
				}
			}
		}

		public void ApplyAmuletEffect()
		{
			if(AmuletUsedSfx != null) {
				PersistentSingleton<SoundManager>.Instance.PlaySound(AmuletUsedSfx, transform.position);
			}

			if(AmuletUsedEffect != null)
			{
				Instantiate(AmuletUsedEffect, transform);
			}
			AmuletDamageArea.SetActive(true);
			AmuletReady = false;
		}

		public void EndUseAmulet() {
			EndAbility();
		}

		/// <summary>
		/// Adds required animator parameters to the animator parameters list if they exist
		/// </summary>
		protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter("UseScroll", AnimatorControllerParameterType.Bool);
			RegisterAnimatorParameter("UseScrollLightbolt", AnimatorControllerParameterType.Bool);
			RegisterAnimatorParameter("UseAmulet", AnimatorControllerParameterType.Bool);
		}

		/// <summary>
		/// At the end of the ability cycle, we send our ability status to the character's animator
		/// </summary>
		public override void UpdateAnimator()
		{
			MMAnimator.UpdateAnimatorBool(_animator, "UseScroll",(_movement.CurrentState == CharacterStates.MovementStates.Ability4) && scrollType != ScrollType.Lightbolt && !_usingAmulet, _character._animatorParameters);
			MMAnimator.UpdateAnimatorBool(_animator, "UseScrollLightbolt",(_movement.CurrentState == CharacterStates.MovementStates.Ability4) && scrollType == ScrollType.Lightbolt && !_usingAmulet, _character._animatorParameters);
			MMAnimator.UpdateAnimatorBool(_animator, "UseAmulet",(_movement.CurrentState == CharacterStates.MovementStates.Ability4) && _usingAmulet, _character._animatorParameters);
		}

		/// <summary>
		/// Spawns a new projectile
		/// </summary>
		/// <param name="spawnPosition">the location at which to spawn the projectile.</param>
		public virtual GameObject SpawnProjectile(Vector3 spawnPosition, bool triggerObjectActivation = true)
		{
			GameObject nextGameObject = Instantiate(LightboltProjectile);
			if (nextGameObject==null)
			{
				return null;
			}
			// The bolt prefab must carry a PoolableObject or spawning throws, even though it is
			// instantiated here rather than taken from a pool.
			if (nextGameObject.GetComponent<PoolableObject>()==null)
			{
				throw new System.Exception(gameObject.name+" is trying to spawn objects that don't have a PoolableObject component.");
			}
			nextGameObject.transform.position = spawnPosition;
			Projectile projectile = nextGameObject.GetComponent<Projectile>();
			if (projectile != null)
			{				
				projectile.SetWeapon(_chsw.CurrentWeapon);
				projectile.SetOwner(gameObject);
			}			
			// The object is activated only after owner and weapon are set, and its direction is
			// applied after activation.
			nextGameObject.gameObject.SetActive(true);
			if (projectile!=null)
			{
				projectile.SetDirection(transform.right * (_character.IsFacingRight ? 1 : -1), transform.rotation, _character.IsFacingRight);
			}   				
			// we activate the object
			if (triggerObjectActivation)
			{
				if (nextGameObject.GetComponent<PoolableObject>()!=null) 
				{
					nextGameObject.GetComponent<PoolableObject>().TriggerOnSpawnComplete();
				}
			}
			return nextGameObject;
		}
	}
}
