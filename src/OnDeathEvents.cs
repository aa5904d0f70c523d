/*
 * Polls its Character every frame and acts on the first frame it is dead. It opens the listed
 * gates and sets ClosesBehindYou to false, activates the listed objects, and spawns the drops. For
 * a boss, it restores the previous music and hides the boss HUD. It also unlocks the named
 * achievement, then disables itself so this runs once.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

[RequireComponent(typeof(Character))]
public class OnDeathEvents : MonoBehaviour 
{
    private Character _character;

	// Use this for initialization
	void Start () 
    {
        _character = GetComponent<Character>();
    }

    public List<KeyGate> GatesToOpen;
    public List<GameObject> Drops;
    public List<int> DropRate;

    public List<GameObject> EnableObjects;

    public string UnlockAchiemevent;

    // Update is called once per frame
    void Update () 
    {
        if (_character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead)
        {
            if (GatesToOpen != null && GatesToOpen.Count > 0)
            {
                foreach (KeyGate gate in GatesToOpen)
                {
                    gate.OpenGate();
                    gate.ClosesBehindYou = false;
                }
            }

            if (EnableObjects != null && EnableObjects.Count > 0)
            {
                foreach (GameObject obj in EnableObjects)
                {
                    obj.SetActive(true);
                }
            }

            if (Drops != null && Drops.Count > 0)
            {
                foreach (GameObject drop in Drops)
                {
                    GameObject drops = Instantiate(drop);
                    // Every drop spawns at the same point, two units above this object.
                    drops.transform.position = transform.position + Vector3.up * 2;
                }
            }

            // Reads the Health component on the character's object.
            if (_character.GetComponent<Health>().IsBoss)
            {
                PersistentSingleton<SoundManager>.Instance.PlayPreviousBackgroundMusic();

                GUIManager.Instance.BossHUD.alpha = 0;
            }

            if (UnlockAchiemevent != string.Empty)
            {
                MMAchievementManager.UnlockAchievement(UnlockAchiemevent);
            }

            // Disabling stops Update, so the death actions fire once even though the dead state
            // persists.
            this.enabled = false;
        }
    }
}
