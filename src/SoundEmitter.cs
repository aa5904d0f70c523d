/*
 * Silences an AudioSource when it is far from the player. It registers UpdateHandler with
 * CollectedUpdateManager in Start and unregisters it on destroy. Each callback stops a looping
 * source that is out of range, restarts it when it is back in range, and sets its volume to the
 * SoundManager effects volume. Start also stops any source that is already playing out of range,
 * unless PlayRegardlessOfDistance is set.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;


public class SoundEmitter : MonoBehaviour
{
    private AudioSource source;
    private bool rememberToPlay = false;
    public bool PlayRegardlessOfDistance = false;

    void Start () 
	{
		source = GetComponent<AudioSource>();
		CollectedUpdateManager.Instance.RegisterUpdateCallback (UpdateHandler);

        if(PersistentSingleton<SoundManager>.Instance.CloseToPlayer(transform.position) == false && source.isPlaying && !PlayRegardlessOfDistance && source.isActiveAndEnabled){
            source.Stop();
            rememberToPlay = true;
            Debug.Log("Stopped -" + this.name);
        }
    }

	private void UpdateHandler()
	{
        if(PersistentSingleton<SoundManager>.Instance == null){ return; }
        if(PersistentSingleton<SoundManager>.Instance.CloseToPlayer(transform.position) == false && source.isPlaying && source.loop && source.isActiveAndEnabled){
            source.Stop();
        } 
        if(PersistentSingleton<SoundManager>.Instance.CloseToPlayer(transform.position) == true && source.isPlaying == false && source.loop && source.isActiveAndEnabled){
            source.Play();
        }
        // Volume is reapplied on every callback, so changes to SfxVolume take effect while the
        // sound plays.
        source.volume = PersistentSingleton<SoundManager>.Instance.SfxVolume;
	}

    void OnDestroy(){
        if(CollectedUpdateManager.Instance != null){
            CollectedUpdateManager.Instance.UnregisterUpdateCallback (UpdateHandler);
        }
    }
}
