/*
 * A ButtonActivated gate that opens when interacted with if the key is held or no key is needed.
 * The key is used up on the first opening. The animator's isOpen bool drives the animation, and
 * KeyGateAnimConnector calls ToggleCollider so the blocking collider matches the gate's state.
 * With ClosesBehindYou, the gate shuts when a collider leaves on the far side from where it
 * entered, and after that it opens only through events.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{ 
	/// <summary>
	/// A class that will activate a door 
	/// </summary>
	[RequireComponent(typeof(Collider2D))]
	public class KeyGate : ButtonActivated
	{
		[Header("LK Specific Gate Settings")]
		//====================================_
		public bool needsKey;
		public string keyName;
		public Collider2D ClosedCollider;
		Animator animator;
		bool isOpen;
		public bool CanOnlyBeActivatedByEvent;
		public bool ClosesBehindYou;
		bool triggeredByPlayer;
		//====================================
		void Start ()
		{
			animator = this.GetComponentInChildren<Animator>();
		}
		public override void TriggerButtonAction()
		{		
			// Only interaction is blocked here; OpenGate can still be called directly.
			if(CanOnlyBeActivatedByEvent)
				return;

			if (!isOpen)
			{
				if(LostKnightInventory.Instance.Has(keyName) || !needsKey)
				{
					if(needsKey)
					{
						GUIManager.Instance.ToggleKeyIcon(false);
						LostKnightInventory.Instance.Remove(keyName);
						// Clearing needsKey makes the key needed only once; later interactions
						// open without it.
						needsKey = false;
					}
					triggeredByPlayer = true;
					OpenGate();
					return;
				}
			}

			// Reached when the gate was already open or the key is missing.
			if(needsKey)
				GUIManager.Instance.FloatingText("Need key!", transform, new Color());
		}

		public override void ShowPrompt(Collider2D atCollider = null)
		{
			if(isOpen) return;
			GUIManager.Instance.ShowPressKeyText("open the gate");

		}
		 
		/// <summary>
		/// Any call that gets past the guards sets isOpen true; triggeredByPlayer is reset
		/// afterward, so the player flag lasts for one call.
		/// </summary>
		public void OpenGate(bool overrideAuto = false)
		{
			if(needsKey && isOpen &&triggeredByPlayer)
				return;
			
			if(isOpen && triggeredByPlayer)
				return;
			
			if(AutoActivation && isOpen && !ClosesBehindYou)
				return;
			
			if (AutoActivation && !overrideAuto)
			{
				isOpen = true;
			}else
				isOpen = true;
			
			animator.SetBool ("isOpen", isOpen);
			triggeredByPlayer = false;
		}

		//called from KeyGateAnimConnector
		public void ToggleCollider()
		{
			// The blocking collider is enabled only while the gate is closed.
			ClosedCollider.enabled = !isOpen;
		}

		protected override void OnTriggerExit2D(Collider2D collider)
		{
			base.OnTriggerExit2D(collider);
			if(ClosesBehindYou && isOpen)
			{
				// enteredFromLeft comes from the base class. Leaving on the same side you entered
				// keeps the gate open; for example, entering from the left and exiting with a
				// center right of the gate closes it.
				if(collider.bounds.center.x < transform.position.x && enteredFromLeft)
					return;
				if(collider.bounds.center.x > transform.position.x && !enteredFromLeft)
					return;

				isOpen = false;
				animator.SetBool ("isOpen", isOpen);
				triggeredByPlayer = false;
				// After closing behind you, TriggerButtonAction is ignored, so only events can
				// reopen the gate.
				CanOnlyBeActivatedByEvent = true;
			}
		}
	}
}
