/*
 * One rotating piece of a puzzle. Each activation advances its orientation index from 0 up to
 * MaxOrientationSteps and then back to 0. Update turns Element gradually toward the target angle,
 * setting its rotation to StepDegrees times a growing factor. Half a second after Start and after
 * each change, it checks the goal, toggles the correct-position effect and calls the barrier's
 * registered callbacks; once a barrier sets puzzleSolved, presses are ignored.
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
	public class PuzzleRotateElement : ButtonActivated 
	{
        [Header("Element Settings")]
        public float CurrentOrientantion = 1;
        public float MaxOrientationSteps = 3;

        public float GoalOrientation = 0;

        /// <summary>
        /// Target angle in degrees: the orientation index times 90, modulo 360. For example, index
        /// 3 gives 270.
        /// </summary>
        private float _transitAngles = 0;
        /// <summary>
        /// Animation progress in steps. Element's rotation is StepDegrees times this value.
        /// </summary>
        protected float _transitOrientation = 0;

        public Vector3 StepDegrees = new Vector3(0,90,0);
        public float StepSpeed = 1;

        public AudioClip Sfx;
        public List<GameObject> Effects;
        public GameObject Element;
        public GameObject CorrectPositionEffect;

        [ReadOnly]
        public bool puzzleSolved;

        System.Action cbCheckSolution;

        void Start()
        {
            if (CorrectPositionEffect != null)
            {
                CorrectPositionEffect.SetActive(false);
            }

            CheckSolution();

            // Element starts at rotation zero and animates to the initial orientation. For
            // example, index 2 turns it through 180 degrees.
            _transitAngles = (CurrentOrientantion * 90) % 360;
            Debug.Log(name + " " + _transitAngles);
            _transitOrientation = 0;
        }

        public void Update()
        {
            // Advances while the transit angle is below the target. At StepSpeed 1, progress grows
            // by 1 per second, so a 90-degree step takes about one second.
            if (_transitOrientation * 90 % 360 < _transitAngles)
            {
                _transitOrientation += Time.deltaTime * StepSpeed;
                Element.transform.eulerAngles = StepDegrees * _transitOrientation;
            }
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

            CurrentOrientantion++;
            if (CurrentOrientantion > MaxOrientationSteps)
            {
                CurrentOrientantion = 0;
            }

            _transitAngles = (CurrentOrientantion * 90) % 360;

            // Wrapping from 270 to index 0: transit restarts at -1, so Element turns from -90 to 0
            // and keeps the same direction instead of spinning back.
            if (_transitAngles == 0 && _transitAngles < (_transitOrientation * 90 % 360))
            {
                _transitAngles = 0;
                _transitOrientation = -1;
            }

            // If the transit angle is already past 90 when the target becomes 90, transit restarts
            // at 0 so the element animates from 0 to 90.
            if (_transitAngles == 90 && _transitAngles < (_transitOrientation * 90 % 360))
            {
                _transitOrientation = 0;
            }

            CheckSolution();
        }

        public void CheckSolution()
        {
            StartCoroutine(CheckSol());
        }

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
            return CurrentOrientantion == GoalOrientation;
        }

        public virtual void SetParticleEffects()
        {
            if (Effects != null)
            {
                foreach (GameObject effect in Effects)
                {
                    GameObject obj = Instantiate(effect);
                    obj.transform.SetParent(this.gameObject.transform, false); //The second parameter is important to reset the scale value.
                    obj.transform.position += new Vector3(1.2f,0,0);
                }
            }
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
