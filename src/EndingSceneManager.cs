/*
 * Runs an ending cutscene. Start locks the first player by switching off each of its
 * CharacterAbility components, hides the gameplay GUI elements and sets the ending animator flags.
 * AfterGettingUp and AfterIdle each load one dialogue list into dm, activate it, start it and
 * adjust the animator. AfterIdle also starts Fadeout, which fades the screen, shows tbc,
 * re-permits pausing and loads the "3DMenu" level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

public class EndingSceneManager : MonoBehaviour
{
    Character _player;

    GUIManager _gui;

    public List<Line> dialogue_end2_1;

    public List<Line> dialogue_end2_2;

    public DialogueManager dm;
    
    public AudioSource MonsterSound;

    public GameObject tbc;

    // Start is called before the first frame update
    void Start()
    {
        _player = LevelManager.Instance.Players[0];
        // Every ability component is disabled so the player cannot move or act during the ending;
        // only CharacterPause is permitted again, in Fadeout.
        CharacterAbility[] _characterAbilities = _player.GetComponents<CharacterAbility>();

        foreach(CharacterAbility _ability in _characterAbilities)
        {
            _ability.AbilityPermitted = false;
        }

        _gui = GUIManager.Instance;
        _gui.HUD.SetActive(false);
        _gui.Buttons.gameObject.SetActive(false);
        _gui.SkillIcon.SetActive(false);
        _gui.KeyIcon.SetActive(false);
        _gui.LootPanel.SetActive(false);
        _gui.LIH.gameObject.SetActive(false);

        // Both branches set IdleEndgame; only scenes other than "End 1" also set GettingUp.
        if (SceneManager.GetActiveScene().name == "End 1")
        {
            _player._animator.SetBool("IdleEndgame", true);
        }
        else
        {
            _player._animator.SetBool("IdleEndgame", true);
            _player._animator.SetBool("GettingUp", true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void AfterGettingUp()
    {
        dm.SetDialogue(dialogue_end2_1);
        dm.gameObject.SetActive(true);
        dm.StartDialogue(true);
        _player._animator.SetBool("IdleEndgame", true);
        _player._animator.SetBool("GettingUp", false);
    }

    public void PlayMonsterSound()
    {
        MonsterSound.Play();
    }

    public void AfterIdle()
    {
        dm.SetDialogue(dialogue_end2_2);
        dm.gameObject.SetActive(true);
        dm.StartDialogue(true);
        _player._animator.SetBool("IdleEndgame", false);
        _player.MovementState.ChangeState(CharacterStates.MovementStates.Ability1);
        StartCoroutine(Fadeout());
    }

    /// <summary>
    /// Counted from the call, the fader starts at 3 s and runs for 2 s, tbc appears at 4.5 s and
    /// the menu loads at 8.5 s.
    /// </summary>
    IEnumerator Fadeout()
    {
        yield return new WaitForSeconds(3);
        GUIManager.Instance.FaderOn(true, 2f);
        yield return new WaitForSeconds(1.5f);
        tbc.SetActive(true);
        yield return new WaitForSeconds(4);
        _player.GetComponent<CharacterPause>().AbilityPermitted = true;
        LevelManager.Instance.GotoLevel("3DMenu");
    }
}
