/*
 * Keeps the amulet's gem slots in step with the collected gemstone list, and plays a sound and a
 * fade-in for the gem just given.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;


public class AmuletManager : MonoBehaviour {

	public AudioClip GemSound;
	GemstoneFadein[] gemstones;

	// Use this for initialization
void OnEnable () {
		// Cached on each enable.
		gemstones = GetComponentsInChildren<GemstoneFadein>();
	}

public void FadeInChild(Gemstone gem)
	{
		for (int j=0; j<gemstones.Length;j++)
		{
			if (GlobalLevelList.Instance.gemstones.Contains(gemstones[j].gem))
			{
				gemstones[j].Visible();
			}

			else
			{
				gemstones[j].Invisible();
			}

			// This check runs after Visible or Invisible, so the given gem fades in even if it is
			// not yet in the collected list.
			if (gemstones[j].gem== gem)
				{
				PersistentSingleton<SoundManager>.Instance.PlaySound(GemSound, transform.position, 0f, false);
				gemstones[j].FadeIn();
				}
		}


	}





}
