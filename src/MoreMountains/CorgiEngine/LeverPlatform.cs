/*
 * A one-time lever. The first activation plays the optional sound, spawns the effect prefabs,
 * clears the platform's ActivatedByLever flag, enables the listed animators and hides the prompt.
 * Later activations and prompts are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	[RequireComponent(typeof(Collider2D))]
	public class LeverPlatform : ButtonActivated
	{
		[Header("Lever Settings")]
		public MovingPlatform platform;
		/// <summary>
		/// Public, so a lever marked used in the inspector starts with both its action and its
		/// prompt suppressed.
		/// </summary>
		public bool used;

		private Collider2D coll;
		public AudioClip Sfx;

		public List<GameObject> Effects;
		public List<Animator> Animations;

		public override void TriggerButtonAction()
        {
			if (used)
			{
				return;
			}
			else
			{
				if(Sfx != null)
				{
					PersistentSingleton<SoundManager>.Instance.PlaySound(Sfx, transform.position, 0.0f, false);
				}

				SetParticleEffects();
				platform.ActivatedByLever = false;
				used = true;
				foreach(Animator a in Animations)
				{
					a.enabled = true;
				}
				HidePrompt();
			}

        }

        public virtual void SetParticleEffects()
        {
            if(Effects == null)
            {
				return;
            }

            foreach(GameObject effectObject in Effects)
            {
				GameObject currentParticleEffectObject = Instantiate(effectObject);
				// With worldPositionStays false, each effect keeps its prefab offset relative to
				// the lever; the next line then shifts it 1.2 units right.
				currentParticleEffectObject.transform.SetParent(gameObject.transform, false);
				currentParticleEffectObject.transform.position = currentParticleEffectObject.transform.position + new Vector3(1.2f, 0.0f, 0.0f);
			}
        }

        public override void ShowPrompt(Collider2D atCollider = null)
        {
            if (used)
            {
				return;
            }
            else
            {
				base.ShowPrompt(atCollider);
			}
        }

    }
}
