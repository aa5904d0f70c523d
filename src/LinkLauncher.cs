/*
 * Opens the given URL through Application.OpenURL, for UI button callbacks.
 */
using UnityEngine;

public class LinkLauncher : MonoBehaviour
{
	public void OpenLink(string link)
    {
		Application.OpenURL(link);
    }
}
