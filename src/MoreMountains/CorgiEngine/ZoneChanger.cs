using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{ 
	/// <summary>
	/// This class lets you define zones in which you can set background music and ambient sounds
	/// (like a different music for each area for example)
	/// </summary>
	[RequireComponent (typeof (Collider2D))]
	public class ZoneChanger : MonoBehaviour 
	{
		/// the possible directions from which you can enter this zone and get the music
		public enum Dir {Left,Right,Any};

		/// <summary>
		/// When true, Start runs the entry effects once, with no collider, as soon as the
		/// SoundManager exists.
		/// </summary>
		public bool PlayOnAwake;
		/// the direction from which we need to come from to enter the zone
		public Dir Direction;
		/// <summary>
		/// Counts down in Update; entries are ignored while it is above zero.
		/// </summary>
		protected float _delayLeft; 

		/// if this is true, this zone will only be active once, and disappear after a first use
		public bool OneTimeUse;

		[Header("Music and Sounds")]
		/// the sound you'll hear when entering the zone
		public AudioClip EnterSoundEffect;
		/// if this is true, music will be changed when entering the zone
		public bool ChangesMusic;
		/// if this is true, ambient sounds will be changed when entering the zone
		public bool ChangesAmbient;
		/// music defined in the Insepctor as one of the audio sources of the zone gameobject (first one), will be played on zone trigger
		protected AudioSource ChangeMusic; 
		/// ambient music defined in the Insepctor as one of the audio sources of the zone gameobject (second one), will be played on zone trigger
		protected AudioSource ChangeAmbient; 
		/// Title displaying the name of the zone
		public string ZoneTitle = "None";
		/// the minimum time (in seconds) between two plays of the zone transition
		public float DelayUntilReplay = 5f;

		[Header("Engage boss")]
		public bool TriggersBossFight;
		public Health Boss;
		public string BossName;

		/// <summary>
		/// Set only for the run started from Start, where the collider is null and every entry
		/// check must be skipped.
		/// </summary>
		protected bool _playOnAwake;

		/// <summary>
		/// On Start we store our audio control component
		/// </summary>
		public void Start()
		{

			// we get the two audiosources of our zone
			AudioSource[] audioSources = this.GetComponents<AudioSource> ();
			// Needs at least two AudioSource components on this object: the first is the music,
			// the second the ambient sound. Fewer throws here.
			ChangeMusic = audioSources [0];
			ChangeAmbient = audioSources [1];

			if (PlayOnAwake)
			{
				_playOnAwake = true;
				StartCoroutine(WaitForSoundManager ());
			}			
		}

		/// <summary>
		/// Wait until SoundManager has been initialized
		/// </summary>
		/// <returns>The for sound manager.</returns>
		IEnumerator WaitForSoundManager()
		{
			// The sound calls below use SoundManager.Instance, so poll every 0.1 seconds until it
			// exists.
			while (SoundManager.Instance == null)
			{
				yield return new WaitForSeconds (0.1f);
			}
			// Passing null works only because _playOnAwake makes the handler skip every line that
			// reads the collider.
			OnTriggerEnter2D(null);
		}

		/// <summary>
		/// On Update, we reduce the time left until next check
		/// </summary>
		public void Update()
		{
			if (_delayLeft > 0)
			{
				_delayLeft -= Time.deltaTime;
			}			
		}

		/// <summary>
		/// Triggered when the player enters the zone
		/// </summary>
		/// <param name="collider">Collider.</param>
		protected virtual void OnTriggerEnter2D (Collider2D collider)
		{ 
			// The start-up run skips the player, direction and delay checks and the title flash.
			if (!_playOnAwake)
			{

			// if the object that enters the zone is not a Character, we do nothing and exit
			Character controller = collider.GetComponent <Character>(); 
			if (controller==null) { return; }

			// if this is not the main player, we do nothing and exit
			if (controller.PlayerID != LevelManager.Instance.Players[0].PlayerID)
			{ 
				return; 
			}

			// if our character comes from the wrong direction compared to the zone setup, we do nothing and exit
			if ((collider.bounds.center.x < transform.position.x) && (Direction == Dir.Right))
			{
				return;	
			}
			// Dir.Right requires entering from the right side. A collider centred exactly on the
			// zone's x passes both checks.
			if ((collider.bounds.center.x > transform.position.x) && (Direction == Dir.Left))
			{
				return;
			}


			// if the timer hasn't stopped yet, we do nothing and exit
			if (_delayLeft>0)
			{ 
				return; 
			}

			// we display the zone's title
			if ((controller.PlayerID == LevelManager.Instance.Players[0].PlayerID) && (ZoneTitle !="None") && (ZoneTitle != string.Empty))
			{					
				GUIManager.Instance.FlashZoneTitle(ZoneTitle);
			}
			}

			// we play the sound effect, if there's one
			if (EnterSoundEffect!=null)
			{
				// On the start-up run there is no collider, so the sound plays at the zone's
				// position.
				SoundManager.Instance.PlaySound(EnterSoundEffect,(collider != null) ? collider.transform.position : transform.position);
			}

			// if we need to change the music, we do it
			if (ChangesMusic && (ChangeMusic!=null))
			{
				SoundManager.Instance.PlayBackgroundMusic(ChangeMusic);
			}

            // if we need to change the ambient sounds, we do it
            if (ChangesAmbient && (ChangeAmbient != null))
			{
				SoundManager.Instance.PlayAmbientalSounds(ChangeAmbient);
			}

            // if our zone triggers a boss fight, we launch the corresponding cinematic
            if (TriggersBossFight)
            {
                StartCoroutine(PlayBossCinematic());
            }

			// we store the delay until replay time
			_delayLeft=DelayUntilReplay;

			// if we're set to oneTimeOnly, we disable this component
			if (OneTimeUse)
			{
				// Disabling stops Update, so _delayLeft keeps the value just set.
				this.enabled=false;
			}

			if (_playOnAwake)
			{
				_playOnAwake = false;
			}
		}

        /// <summary>
        /// During a boss fight cinematic, we:
        /// - turn the time scale to 0.25
        /// - pause the game, stop the player from moving
        /// - freeze the boss in place
        /// - make the camera look at the boss
        /// then we restore everything and start the boss battle
        /// </summary>
        /// <returns>The boss cinematic.</returns>
        private IEnumerator PlayBossCinematic()
        {
            GameManager.Instance.SetTimeScale(0.25f);
            GameManager.Instance.Paused = true;
            LevelManager.Instance.FreezeCharacters();
            // Boss must be set and carry a Character component whenever TriggersBossFight is true.
            Boss.GetComponent<Character>().Freeze();
            Camera.main.GetComponent<CameraController>().FollowBoss(Boss);

            // WaitForSeconds counts scaled time, so this wait depends on the time scale set above.
            yield return new WaitForSeconds(0.5f);

            GameManager.Instance.SetTimeScale(1f);
            GameManager.Instance.Paused = false;
            LevelManager.Instance.UnFreezeCharacters();
            Boss.GetComponent<Character>().UnFreeze();
            Camera.main.GetComponent<CameraController>().FollowPlayer();

            GUIManager.Instance.EnableBossBattle(Boss,BossName);
        }
    }
}
