/*
 * Picks one random goal step shared by every light element, subscribes to their checks, and shows
 * the goal on its own lights. When a check finds every element at the goal, it locks the elements,
 * turns its lights off, and plays the effect and sound. Update then eases the barrier toward its
 * start position plus MoveAmount.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

public class PuzzleLightBarrier : MonoBehaviour 
{
    public List<PuzzleLightElement> Elements;
    private bool solved = false;

    public Vector3 MoveAmount = new Vector3(0, -4, 0);

    private Vector3 _initialPos;
    private Vector3 _leftToMove = Vector3.zero;

    public GameObject Barrier;
    public GameObject[] Lights;
    public AudioClip Sfx;

    public GameObject Effect;

	// Use this for initialization
	void Start () 
    {
        _initialPos = Barrier.transform.position;

        // The integer Random.Range excludes its maximum, so with the first element's MaxSteps at 3
        // the goal is 0, 1 or 2.
        int rand = Random.Range(0, Elements[0].MaxSteps);

        foreach (PuzzleLightElement el in Elements)
        {
            el.GoalStep = rand;
            el.RegisterBarrier(CheckIfSolved);

            // An element that starts on the goal is stepped once, so the puzzle does not begin
            // with that element already correct.
            if (el.CurrentStep == rand)
            {
                el.TriggerButtonAction();
            }

            el.CheckSolution();
        }

        if (Effect != null)
        {
            Effect.SetActive(false);
        }

        ShowLight(rand);
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (solved)
        {
            // Each frame closes a deltaTime share of the remaining gap, so the barrier slows as it
            // nears its target.
            _leftToMove = Vector3.Lerp(_leftToMove, MoveAmount, Time.deltaTime);
            Barrier.transform.position = _initialPos + _leftToMove;
        }
	}

    public void CheckIfSolved()
    {
        if (solved)
        {
            return;
        }

        if (!solved)
        {
            solved = true;
            foreach (PuzzleLightElement el in Elements)
            {
                if (!el.IsInCorrectOrientation())
                {
                    solved = false;
                }
            }
        }

        if (solved)
        {
            foreach (PuzzleLightElement el in Elements)
            {
                el.puzzleSolved = true;
            }

            for (int i = 0; i < Lights.Length; i++)
            {
                Lights[i].SetActive(false);
            }

            if (Effect != null)
            {
                Effect.SetActive(true);
            }

            if (Sfx != null)
            {
                PersistentSingleton<SoundManager>.Instance.PlaySound(Sfx, transform.position);
            }
        }
    }

    public void ShowLight(int index)
    {
        for (int i = 0; i < Lights.Length; i++)
        {
            Lights[i].SetActive(false);
        }

        Lights[index].SetActive(true);
    }
}
