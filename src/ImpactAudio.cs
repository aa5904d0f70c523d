/*
 * Plays a random impact clip at a pitch between 0.9 and 1.0 when a collision is fast enough and
 * nothing is already playing.
 */
using UnityEngine;

public class ImpactAudio : MonoBehaviour {
	private AudioSource myaudio;
	public AudioClip[] impactSounds;
	
	// Use this for initialization
	void Awake () {
		myaudio = GetComponent<AudioSource>();	
	}
	
	
	void OnCollisionEnter(Collision  collision) {
		if (collision.relativeVelocity.magnitude > 0.02 && !myaudio.isPlaying) {
			int i =  Random.Range(1,impactSounds.Length) ;
			myaudio.clip = impactSounds[i] ;
			myaudio.pitch = (0.9f + (0.1f * Random.value));
			myaudio.PlayOneShot(myaudio.clip);
			// The played clip moves to slot 0, which Random.Range(1, Length) never picks, so one
			// clip can't play twice running.
			impactSounds[i] = impactSounds[0] ;
			impactSounds[0] = myaudio.clip ;
		}
	}
}
