/*
 * One switch of a light puzzle. Each activation advances its step cyclically through MaxSteps and
 * shows the matching light. Half a second later it toggles a correct-position effect and calls
 * every callback a barrier registered. The barrier sets GoalStep and subscribes through
 * RegisterBarrier, reads IsInCorrectOrientation, and sets puzzleSolved, after which activations
 * are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// This class will let you show a prompt, and then make something happen when the player presses the jump button while inside the prompt's collider
	/// </summary>	
	[RequireComponent(typeof(Collider2D))]
	public class PuzzleLightElement : ButtonActivated 
	{
        [Header("Element Settings")]
        public int CurrentStep;

        [ReadOnly]
        public int GoalStep;

        public int MaxSteps = 3;

        /// <summary>
        /// Needs at least MaxSteps entries, since ShowLight indexes it with CurrentStep.
        /// </summary>
        public GameObject[] Lights;

        public AudioClip Sfx;
        public List<GameObject> Effects;
        public GameObject CorrectPositionEffect;

        [ReadOnly]
        public bool puzzleSolved;

        /// <summary>
        /// Multicast delegate. Each RegisterBarrier call adds another handler, and all of them run
        /// after every check.
        /// </summary>
        System.Action cbCheckSolution;

        void Start()
        {
            if (CorrectPositionEffect != null)
            {
                CorrectPositionEffect.SetActive(false);
            }

            ShowLight(CurrentStep);
        }

        public void Update()
        {
        }
        
        public override void TriggerButtonAction()
        {
            if (puzzleSolved)
            {
                return;
            }

            if (Sfx != null)
            {
                PersistentSingleton<SoundManager>.Instance.PlaySound(Sfx, transform.position);
            }

            SetParticleEffects();

            HidePrompt();

            // Wraps around: with MaxSteps 3 the steps go 0, 1, 2, 0.
            CurrentStep++;
            if (CurrentStep >= MaxSteps)
            {
                CurrentStep = 0;
            }

            ShowLight(CurrentStep);
            CheckSolution();
        }

        public void CheckSolution()
        {
            StartCoroutine(CheckSol());
        }

        /// <summary>
        /// Delays the judgement. Several quick presses each start their own check, and each reads
        /// the step that is current when it finishes.
        /// </summary>
        IEnumerator CheckSol()
        {
            yield return new WaitForSeconds(.5f);

            if (IsInCorrectOrientation())
            {
                if (CorrectPositionEffect != null)
                {
                    CorrectPositionEffect.SetActive(true);
                }
            }
            else
            {
                if (CorrectPositionEffect != null)
                {
                    CorrectPositionEffect.SetActive(false);
                }
            }

            if (cbCheckSolution != null)
                cbCheckSolution();
        }

        public bool IsInCorrectOrientation()
        {
            return CurrentStep == GoalStep;
        }

        public virtual void SetParticleEffects()
        {
            if (Effects != null)
            {
                foreach (GameObject effect in Effects)
                {
                    GameObject obj = Instantiate(effect);
                    obj.transform.SetParent(this.gameObject.transform, false); //The second parameter is important to reset the scale value.
                    // Shifts each spawned effect 1.2 units along world x from the spot where
                    // parenting placed it.
                    obj.transform.position += new Vector3(1.2f,0,0);
                }
            }
        }

        public void ShowLight(int index)
        {
            for (int i = 0; i < Lights.Length; i++)
            {
                Lights[i].SetActive(false);
            }

            // Every light is hidden first, so exactly one stays on.
            Lights[index].SetActive(true);
        }
	
		/// <summary>
		/// Shows the prompt
		/// </summary>
		/// <param name="atCollider">At collider.</param>
		public override void ShowPrompt(Collider2D atCollider=null)
		{
			
            base.ShowPrompt(atCollider);
		}

        public void RegisterBarrier(System.Action cb)
        {
            cbCheckSolution += cb;
        }
	}
}
