/*
 * Turns boss ability hits on a character into damage, and treats rolling as a dodge window.
 * ProcessBossAbility checks the movement state first. A hit that arrives during a roll sets a
 * flag, and that flag blocks every hit until 0.6 seconds after the last such dodge, when the
 * RestoreProcs coroutine clears it. Only Cleave deals damage, using param truncated to an int.
 * Start must run before any hit arrives, because it caches the Character and Health used here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace MoreMountains.CorgiEngine
{
    public class CharacterBossAbilityTarget : MonoBehaviour
    {
        private Character _character;

        private Health _health;

        private bool _disabledProcs;

        // Use this for initialization
        void Start()
        {
            _character = GetComponent<Character>();
            _health = GetComponent<Health>();
        }

        public void ProcessBossAbility(AbilityType ability, float param = 0f, List<GameObject> effects = null, GameObject instigator = null)
        {
            if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Rolling)
            {
                _disabledProcs = true;
                // Stopping and restarting the coroutine by name makes repeated dodges extend the
                // window: dodges at t=0 and t=0.5 keep hits blocked until t=1.1.
                StopCoroutine("RestoreProcs");
                StartCoroutine("RestoreProcs");
                return;
            }

            if (_disabledProcs)
            {
                return;
            }


            switch (ability)
            {
                case AbilityType.Cleave:
                    Debug.Log("collided");
                    _health.Damage((int)param, instigator, AbilityType.Cleave);
                    break;
            }
        }
        
        private IEnumerator RestoreProcs()
        {
            yield return new WaitForSeconds(0.6f);

            _disabledProcs = false;
        }
        public virtual void SetParticleEffects(List<GameObject> Effects)
        {
            if (Effects != null)
            {
                foreach (GameObject effect in Effects)
                {
                    // Each effect prefab is spawned as a child of the character, then lifted 2
                    // units in world space.
                    GameObject particle = Instantiate(effect);
                    particle.transform.SetParent(_character.gameObject.transform, false);
                    particle.transform.position += new Vector3(0, 2, 0);
                }


            }
        }
    }
}
