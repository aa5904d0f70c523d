/*
 * A button-activated healing pool. Using it while full heals half of the user's modified maximum
 * health, then empties the pool, hides the prompt and indicator, and starts a refill countdown.
 * Update counts that down and, at zero, refills the pool, plays the refill sound, shows the
 * indicator and spawns effects. The prompt only appears while the pool is full.
 */
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// This class extends ButtonActivated and can be used to create healing pools that refill over time
	/// </summary>
	[RequireComponent(typeof(Collider2D))]
	public class HealingPool : ButtonActivated
	{
		[Header("Healing Pool Settings")]
		public float TimeUntilRefill = 60;
		public bool fullPool;
		private Collider2D coll;

		public AudioClip Sfx;
		public AudioClip RefillSfx;
		
		public List<GameObject> Effects;
		public GameObject Indicator;
		
		/// <summary>
		/// Positive while refilling; at its initial 0, Update does nothing and the pool keeps the
		/// inspector's fullPool value.
		/// </summary>
		private float _timeUntilRefill;
		
		private void Update()
		{
			if (_timeUntilRefill > 0f)
			{
				_timeUntilRefill -= Time.deltaTime;
				if (_timeUntilRefill <= 0f)
				{
					if (RefillSfx != null)
					{
						SoundManager.Instance.PlaySound(RefillSfx, transform.position);
					}
					fullPool = true;
					Indicator.SetActive(true);
					SetParticleEffects();
				}
			}
		}

		public override void TriggerButtonAction()
		{
			if (fullPool)
			{
				if (Sfx != null)
				{
					SoundManager.Instance.PlaySound(Sfx, transform.position);
				}
				SetParticleEffects();
				Health h = _characterButtonActivation.GetComponent<Health>();
				// With 100 maximum health this adds 50; with 75 the cast truncates 37.5 to 37.
				h.CurrentHealth += (int)(0.5f * h.ModifiedMaximumHealth);
				h.UpdateHealthBar();
				
				fullPool = false;
				HidePrompt();
				Indicator.SetActive(false);
				_timeUntilRefill = TimeUntilRefill;
			}
		}

		public virtual void SetParticleEffects()
		{
			if(Effects != null)
			{
				foreach(GameObject g in Effects)
				{
					GameObject inst = Instantiate(g);
					inst.transform.SetParent(gameObject.transform, false);
					// Each effect is parented without keeping world position, then moved 1.2 units
					// along world x.
					inst.transform.position += new Vector3(1.2f, 0, 0);
				}
			}
		}

		public override void ShowPrompt(Collider2D atCollider = null)
		{
			if (!fullPool)
			{
				return;
			}
			base.ShowPrompt(atCollider);
		}
	}
}
