// The ending scenes ("End 1", "End 2"): the trial's base with the HUD parts the ending hides, a dialogue box, the
// ending manager with its lines, and the player's cutscene animator bools, clips and link.
using System.Collections.Generic;
using System.Linq;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    static List<Line> Lines(params string[] lines) => lines.Select(l => new Line { speaker = "Knight", line = l }).ToList();

    /// <summary>"End 1": the knight idles, walks into the dialogue trigger at x = 4, whose dialogue's end loads "End 2".
    /// "End 2": the knight gets up (first dialogue), idles (monster sound, second dialogue), walks out and the menu loads.</summary>
    public static void BuildEnding(string name)
    {
        GameObject player = BuildTrialBase();
        GUIManager gui = GUIManager.Instance;
        gui.HUD = Child(gui.gameObject, "HUDPanel"); gui.Buttons = Child(gui.gameObject, "Buttons");
        gui.SkillIcon = Child(gui.gameObject, "SkillIcon"); gui.KeyIcon = Child(gui.gameObject, "KeyIcon");
        gui.LootPanel = Child(gui.gameObject, "LootPanel");
        gui.Fader = Child(gui.gameObject, "Fader").AddComponent<CanvasGroup>();
        gui.Fader.alpha = 0; gui.Fader.gameObject.SetActive(false);
        GameObject box = new GameObject("DialogueBox");
        DialogueManager dm = box.AddComponent<DialogueManager>();
        dm.dialogueText = Label(box, "Text");
        dm.portrait1 = Child(box, "Left").AddComponent<Image>();
        dm.portrait2 = Child(box, "Right").AddComponent<Image>();
        box.SetActive(false);
        EndingSceneManager esm = new GameObject("Ending").AddComponent<EndingSceneManager>();
        esm.dm = dm;
        esm.dialogue_end2_1 = name == "End 1" ? Lines("The stars fall silent.", "Something waits beyond the crossing.") : Lines("Where am I?", "The light...");
        esm.dialogue_end2_2 = Lines("I must go.");
        esm.MonsterSound = esm.gameObject.AddComponent<AudioSource>();
        esm.MonsterSound.clip = AudioClip.Create("Roar", 3 * 44100, 1, 44100, false);
        esm.tbc = Child(gui.gameObject, "ToBeContinued");
        esm.tbc.SetActive(false);

        Animator animator = player.GetComponent<Animator>();
        animator.AddParameter("IdleEndgame", AnimatorControllerParameterType.Bool);
        animator.AddParameter("GettingUp", AnimatorControllerParameterType.Bool);
        player.AddComponent<CharacterEndingManagerLink>();
        var clips = player.GetComponent<PlayerAnimationEvents>().Clips;
        if (name == "End 1")
        {
            clips["IdleEndgame"] = new[] { (1f, "WalkOut") };
            GameObject trigger = new GameObject("DialogueTrigger");
            trigger.transform.position = new Vector3(4, 0, 0);
            StandingBox(trigger, 1, 2).isTrigger = true;
            trigger.AddComponent<DialogueTrigger>().dm = dm;
        }
        else
        {
            clips["GettingUp"] = new[] { (1.5f, "AfterGettingUp") };
            clips["IdleEndgame !GettingUp"] = new[] { (1f, "PlayMonsterSound"), (3f, "AfterIdle") };
            clips["!IdleEndgame"] = new[] { (0.5f, "WalkOut") };
        }
    }
}
