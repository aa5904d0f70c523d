/*
 * Relays calls made on the character, such as from its animations, to the scene's
 * EndingSceneManager, which Start finds once after the base ability setup. WalkOut instead forces
 * the character's basic movement into a walk, and any relay made before Start runs has no manager
 * to call.
 */
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// link for ending receptionist animations to character behaviour
    /// </summary>
    public class CharacterEndingManagerLink : CharacterAbility
    {
        public EndingSceneManager esm;

        protected override void Start()
        {
            base.Start();
            esm =  FindObjectOfType<EndingSceneManager>();
        }

        public void AfterGettingUp()
        {
            esm.AfterGettingUp();
        }

        public void PlayMonsterSound()
        {
            esm.PlayMonsterSound();
        }

        public void AfterIdle()
        {
            esm.AfterIdle();
        }

        public void WalkOut()
        {
            _characterBasicMovement.ForceWalk();
        }

    }
}
