/*
 * Drives a boss that alternates between ordinary attacks and a cannon barrage phase shared with a
 * partner AIShootDuke. Each of three health thresholds queues one barrage. Starting a barrage
 * moves the boss to ShipPoint, calls Duke.BlinkBack and keeps it invulnerable while cannon balls
 * drop near the first player. The barrage ends when EndCannonBarrage becomes true, for example
 * through ResetFight, and the boss then returns to its saved position. Outside a barrage it rolls
 * between rapid fire, a bomb and a normal shot.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this component on an enemy and it'll shoot at the player when on sight
	/// Requires :
	/// - CharacterShoot2D
	/// - AIWalk2D
	/// </summary>
	public class AIShootCaptainMagpie : AIShootOnSightExtended
	{
        [Header("Cannon Barrage Params")]
        public GameObject TeleportEffect;
        public GameObject ShipPoint;
        public GameObject CannonBall;
        public System.Collections.Generic.List<GameObject> ShipCannonPivot;
        public GameObject ShipCannonExplosion;
        public AudioClip ShipCannonSound;
        [ReadOnly]
        public bool EndCannonBarrage;
        public AIShootDuke Duke;
        public bool DukeIsDead;
        [ReadOnly]
        public bool CannonShooting;
        private float _timeTillNextCannonball;
        private Vector3 _positionBeforeCannonshooting;
        private Health _health;
        private bool exploded;
        private bool _dukeOnce;
        [ReadOnly]
        public bool _dukeTwice;
        [ReadOnly]
        public bool _dukeThird;
        private bool _startCannonBarrage;
        public float CannonBarrageInterval=3f;
        
        protected override void Start()
        {
            base.Start();
            randAttack=-1;
            _health = GetComponent<Health>();
        }
        /// <summary>
        /// Leaves a TeleportEffect 2 units above the old position (the x offset always works out to
        /// zero). It then moves to the target's x and z while keeping the current height.
        /// </summary>
        private void BlinkTo(Transform trans)
        {

            int side = 1;
            GameObject go = Instantiate(TeleportEffect);
            go.transform.position = this.transform.position;
            if (!GetComponentInParent<Character>().IsFacingRight) side = -1;
            go.transform.position += new Vector3(0 * side, 2, 0);
            this.transform.position = new Vector3(trans.position.x, this.transform.position.y, trans.position.z);
        }

        /// <summary>
        /// Clears the threshold flags so that each barrage can trigger again and resets the Duke.
        /// It also sets EndCannonBarrage, so a running barrage ends on the next attack update.
        /// </summary>
        public void ResetFight()
        {
            _dukeOnce = false;
            _dukeTwice = false;
            _dukeThird = false;
            _startCannonBarrage = false;
            randAttack = -1;
            Duke.ResetFight();
            EndCannonBarrage = true;
            
        }
        protected override void AttackBehaviour()
        {
            if (!DukeIsDead && !_startCannonBarrage && !CannonShooting)
            {
                // Each threshold starts one barrage, once per flag. A flag is set only while no
                // barrage is waiting or running, so a threshold crossed meanwhile gets its own
                // barrage after the current one.
                if (_health.LowerThan(0.76f) && !_dukeOnce)
                {
                    _startCannonBarrage = true;
                    _dukeOnce = true;
                }
                else if (_health.LowerThan(0.51f) && !_dukeTwice)
                {
                    _startCannonBarrage = true;
                    _dukeTwice = true;

                }
                else if (_health.LowerThan(0.26f) && !_dukeThird)
                {
                    _startCannonBarrage = true;
                    _dukeThird = true;
                }
            }
            // A barrage starts only while the Duke's health is above zero and the attack cooldown
            // has run out; otherwise the request stays pending.
            if (_startCannonBarrage && !CannonShooting && !DukeIsDead && Duke.GetComponent<Health>().CurrentHealth > 0 && _attackCooldownLeft <= 0)
            {
                ResetAnimationSpeed();
                ShootSetup();
                _startCannonBarrage=false;
                // The boss returns to this saved position when the barrage ends.
                _positionBeforeCannonshooting=this.transform.position;
                GUIManager.Instance.FloatingText("Get 'im, Duke!", this.transform);
                BlinkTo(ShipPoint.transform);
                // A cooldown of float.MaxValue keeps this branch and the ordinary attacks from
                // running until the end of the barrage sets the cooldown back to 0.5.
                _attackCooldownLeft = float.MaxValue;
				Duke.BlinkBack();
                CannonShooting=true;
                 randAttack=-1;
                 EndCannonBarrage=false;
            }
            else if (CannonShooting)
            {

                // With the default interval of 3, an explosion appears at a random cannon pivot at
                // 1.5 seconds. At 3 seconds a cannon ball spawns and the timer restarts. The
                // exploded flag limits each cycle to one explosion.
                _timeTillNextCannonball += Time.deltaTime; 
                if (_timeTillNextCannonball >= CannonBarrageInterval / 2 && !exploded)
                {
                    if (ShipCannonSound != null) SoundManager.Instance.PlaySound(ShipCannonSound, transform.position, 0f, false);
                    GameObject go = Instantiate(ShipCannonExplosion);
                    go.transform.position = ShipCannonPivot[Random.Range(0, ShipCannonPivot.Count)].transform.position;
                    exploded = true;
                }
                if (_timeTillNextCannonball >= CannonBarrageInterval)
                {
                    exploded = false;
                    _timeTillNextCannonball = 0;
                    GameObject go = Instantiate(CannonBall);
                    Vector3 pos = LevelManager.Instance.Players[0].gameObject.transform.position;
                    // The integer Random.Range(-5, 5) gives an x offset from -5 to 4, and the ball
                    // starts 30 units above the player.
                    go.transform.position = pos + new Vector3(Random.Range(-5, 5), 30, 0);

                }
                if (EndCannonBarrage)
                {
                    Debug.Log("dskfjlsd");
                    // Only x and z are restored, so the boss keeps whatever height it has when the
                    // barrage ends.
                    this.transform.position = new Vector3(_positionBeforeCannonshooting.x, this.transform.position.y, _positionBeforeCannonshooting.z);
                    GetComponent<Health>().Invulnerable = false;
                    _characterShoot.PoisedToShoot=false;
                    CannonShooting = false;
                    EndCannonBarrage = false;
                    _attackCooldownLeft = 0.5f;
                }
                else
                {
                    // Invulnerability and PoisedToShoot are set again on every update of the
                    // barrage until it ends.
                    GetComponent<Health>().Invulnerable = true;
                    _characterShoot.PoisedToShoot = true;
                   
                }
            }
            else if ((_raycast) && (_character.MovementState.CurrentState != CharacterStates.MovementStates.Hit) && _attackCooldownLeft <= 0)
            {
                ResetAnimationSpeed();
                ShootSetup();
                if(randAttack == -1){

					// Random.Range(1,10) returns 1 to 9. A roll of 1 or 2 uses rapid fire, 3 to 6
					// throws a bomb and 7 to 9 fires a normal shot, and each branch sets its own
					// cooldown.
					randAttack = Random.Range(1,10);

				}	
				if(randAttack < 3){
					GetComponent<CharacterRapidFire>().RapidFire();
					_attackCooldownLeft = GetComponent<CharacterRapidFire>().AbilityCooldown;
					randAttack = -1;
				}
				else if(randAttack < 7){
					GetComponent<CharacterThrowBomb>().ThrowBomb();
					_attackCooldownLeft = GetComponent<CharacterThrowBomb>().AbilityCooldown;
					randAttack = -1;
				}
				else {
					_characterShoot.ShootStart();
					_attackCooldownLeft = attackCooldown;
					randAttack = -1;
				}
			}
			
		}
	}
}
