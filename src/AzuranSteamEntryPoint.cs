/*
 * Logs the Steam persona name once at startup if the Steam manager reports it initialized, and
 * logs a fixed message otherwise.
 */
using UnityEngine;
using Steamworks;

public class AzuranSteamEntryPoint : MonoBehaviour
{
	#region Methods

	private void Start()
    {
        if(SteamManager.Initialized)
        {
            string name = SteamFriends.GetPersonaName();
            Debug.Log(name);
        }
        else
        {
            Debug.Log("not werking");
        }
    }

    private void Update()
    {
    }

	#endregion Methods 
}
