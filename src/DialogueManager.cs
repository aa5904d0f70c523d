/*
 * Shows a list of speaker lines one at a time in a dialogue box, with a portrait on the left or
 * right and a typewriter effect. SetDialogue must supply the lines before StartDialogue, which can
 * pause the game. Each click advances to the next line. A click on the last line unpauses, hides
 * the box and invokes cbDialogueEnd.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

public class DialogueManager : MonoBehaviour, IPointerClickHandler
{
    public List<Line> lines;
    public int currentLine;

    public Text dialogueText;
    public Image portrait1;
    public Image portrait2;

    public Action cbDialogueEnd;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update() {

    }

    public void SetDialogue(List<Line> dialogue) {
        lines = dialogue;
    }

    public void StartDialogue(bool pause = true) {
        if(pause) {
            PersistentSingleton<GameManager>.Instance.PauseForSkills();
        }
        // Index 0 is read at once, so an empty list throws here.
        currentLine = 0;
        ShowCurrentLine();
    }

    public void EnableAndStartDialogue() {
        gameObject.SetActive(true);
        StartDialogue();
    }

    string GetCurrentLine() {
        return string.Empty + lines[currentLine].speaker + "\n" + lines[currentLine].line;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // With three lines, clicks at index 0 and 1 advance. The click at index 2 closes the
        // dialogue. A click while text is still typing skips to the next line.
        if (currentLine < lines.Count - 1)
        {
            currentLine++;
            ShowCurrentLine();
        } else {
            if(PersistentSingleton<GameManager>.Instance.Paused) {
                PersistentSingleton<GameManager>.Instance.UnPause();
            }
            gameObject.SetActive(false);
            if(cbDialogueEnd != null) {
                cbDialogueEnd();
            }
        }
    }

    void ShowCurrentLine() {
        if(lines[currentLine].position == LinePosition.left) {
            portrait1.enabled = true;
            portrait2.enabled = false;
            portrait1.sprite = lines[currentLine].sprite;
        } else {
            portrait2.enabled = true;
            portrait1.enabled = false;
            portrait2.sprite = lines[currentLine].sprite;
        }
        // Stopping the running coroutine first keeps two typewriters from appending to the same
        // text.
        StopCoroutine(nameof(TypeSentence));
        StartCoroutine(nameof(TypeSentence), GetCurrentLine());
    }
    IEnumerator TypeSentence(string sentence) {
        dialogueText.text = string.Empty;
        foreach (char letter in sentence.ToCharArray()) {
            dialogueText.text += letter;
            // Waits one frame, so one character appears per frame.
            yield return null;
        }
    }
}
