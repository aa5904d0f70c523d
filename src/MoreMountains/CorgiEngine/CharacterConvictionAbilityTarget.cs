/*
 * Applies conviction abilities aimed at a character. ShieldSlam and Smite both deal param scaled
 * by the target's MagicDamageAmplifier, truncated to an int. ShieldSlam credits the ImpactStun
 * object under the instigator and tags the hit as a generic stun, then spawns any given particle
 * effects unless the character is dead. Smite credits the instigator itself and tags the hit as
 * Cleave. Start caches the Character and Health that the switch relies on.
 */
using UnityEngine;
using System.Collections.Generic;
namespace MoreMountains.CorgiEngine
{
    public class CharacterConvictionAbilityTarget : MonoBehaviour
    {
        private Character _character;

        private Health _health;

        // Use this for initialization
        void Start()
        {
            _character = GetComponent<Character>();
            _health = GetComponent<Health>();
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void ProcessConvictionAbility(AbilityType ability, float param = 0f, List<GameObject> effects = null, GameObject instigator = null)
        {
            switch (ability)
            {
                case AbilityType.ShieldSlam:
                    // Example: param 10 with an amplifier of 1.5 deals 15, and with 1.25 it deals
                    // 12 after truncation. The instigator must be non-null and must have an
                    // ImpactStun in its children.
                    GetComponent<Health>().Damage((int)(param * _health.MagicDamageAmplifier), instigator.GetComponentInChildren<ImpactStun>().gameObject, AbilityType.GenericStun);
                    if(effects != null)
                    {
                        // This dead check runs after the damage above, so if that hit leaves the
                        // character Dead, no effects are spawned.
                        if(_character.ConditionState.CurrentState != CharacterStates.CharacterConditions.Dead)
                        {
                            SetParticleEffects(effects);
                        }
                    }
                    break;
                case AbilityType.Smite:
                    _health.Damage((int)(param * _health.MagicDamageAmplifier), instigator, AbilityType.Cleave);
                    break;
            }
        }
        public virtual void SetParticleEffects(List<GameObject> Effects)
        {
            if (Effects != null)
            {
                foreach (GameObject effect in Effects)
                { 
                    GameObject particle = Instantiate(effect);
                    particle.transform.SetParent(_character.gameObject.transform, false);
                    particle.transform.position += new Vector3(0, 2, 0);
                }


            }
        }
    }
}
