using UnityEngine;

public class musicPlayer : MonoBehaviour {

	public AudioClip[] tensionLoops;
	private audioFader fader;

	public float musicvolume =0.5f;

	// Use this for initialization
	void Awake () {

		fader = GetComponent<audioFader>();

	}
	// Update is called once per frame
	void Update () {
		if (!fader.IsPlaying) {
			// Index 0 is skipped, and the clip stored there is not drawn next time.
			int i = Random.Range (1, tensionLoops.Length);
			fader.Fade (tensionLoops[i], musicvolume, false);
			tensionLoops[i] = tensionLoops[0] ;
			tensionLoops[0] = fader.Clip ;
		}

			
	}
}
