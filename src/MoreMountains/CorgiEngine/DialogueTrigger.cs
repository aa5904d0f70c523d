/*
 * Starts a dialogue when a Character enters this trigger and, once that dialogue ends, widens the
 * main camera's field of view step by step before loading the End 2 level. Start registers the end
 * handler on the manager, so dm must be assigned by then. In the End 1 scene the ending manager's
 * dialogue is set on dm first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using MoreMountains.Tools;
using Rewired;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

namespace MoreMountains.CorgiEngine
{
    [RequireComponent(typeof(Collider2D))]
    public class DialogueTrigger : MonoBehaviour
    {
        public DialogueManager dm;

        public bool OneTimeUse;
        
        [Header("Music and Sounds")] 
        public AudioClip EnterSoundEffect;

        private void Start()
        {
            dm.cbDialogueEnd += EndCutscene1;
        }
        
        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {       

            // Only colliders carrying a Character open the conversation; anything else is ignored.
            // Trigger messages still reach a disabled component, so a used one-time trigger is
            // ignored here too.
            Character character=collider.GetComponent<Character>();
            if (character == null || !this.enabled)
            {
                return;
            }

            if (SceneManager.GetActiveScene().name == "End 1")
            {
                dm.SetDialogue(FindObjectOfType<EndingSceneManager>().dialogue_end2_1);
            }
            
            // The manager object is activated before StartDialogue is called on it.
            dm.gameObject.SetActive(true);
           
            dm.StartDialogue(false);
            
            if (EnterSoundEffect != null)
            {
                SoundManager.Instance.PlaySound(EnterSoundEffect, collider.transform.position, 0f, false);
            }
            
            if  (OneTimeUse)
            {
                this.enabled=false;
            }
        }
        

        public void EndCutscene1()
        {
                StartCoroutine(Fadeout());
        } 
        private IEnumerator Fadeout()
        {        

            // Raises the field of view one degree every 0.03 seconds until it reaches 179;
            // starting from 60 that is 119 steps, roughly 3.6 seconds.
            while(Camera.main.fieldOfView < 179)
            {
                Camera.main.fieldOfView++;
                yield return new WaitForSeconds(.03f);
            }
            LevelManager.Instance.GotoLevel("End 2");
        }
    }
}
