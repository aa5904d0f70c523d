/*
 * Subscribes to every rotating element's checks. Once all are at their goal orientation, it locks
 * them, plays the effect and sound, and then eases the barrier by MoveAmount each frame. Each
 * element's goal comes from its own settings.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

public class PuzzleRotateBarrier : MonoBehaviour 
{
    public List<PuzzleRotateElement> Elements;
    private bool solved = false;

    public Vector3 MoveAmount = new Vector3(0, -4, 0);

    private Vector3 _initialPos;
    private Vector3 _leftToMove = Vector3.zero;

    public GameObject Barrier;

    public AudioClip Sfx;

    public GameObject Effect;

	// Use this for initialization
	void Start () 
    {
        _initialPos = Barrier.transform.position;

        foreach (PuzzleRotateElement el in Elements)
        {
            el.RegisterBarrier(CheckIfSolved);
        }

        if (Effect != null)
        {
            Effect.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (solved)
        {
            // Each frame closes a deltaTime share of the gap, about 1/60 at 60 frames per second,
            // so the motion eases out.
            _leftToMove = Vector3.Lerp(_leftToMove, MoveAmount, Time.deltaTime);
            Barrier.transform.position = _initialPos + _leftToMove;
        }
	}

    /// <summary>
    /// Re-evaluates every element on each callback, since any single change can complete the set.
    /// After success it returns at once.
    /// </summary>
    public void CheckIfSolved()
    {
        if (solved)
        {
            return;
        }

        if (!solved)
        {
            solved = true;
            foreach (PuzzleRotateElement el in Elements)
            {
                if (!el.IsInCorrectOrientation())
                {
                    solved = false;
                }
            }
        }

        if (solved)
        {
            foreach (PuzzleRotateElement el in Elements)
            {
                el.puzzleSolved = true;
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
}
