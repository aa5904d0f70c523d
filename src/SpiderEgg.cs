/*
 * An egg that hatches a set time after the first player steps into its trigger. OnTriggerEnter2D
 * marks it stepped over, and Update then counts SpawnDelay down and calls TriggerEggBreak.
 * TriggerEggBreak hides the mesh, shows the effect objects and starts a coroutine that spawns each
 * listed monster at the egg with a small random push. OnEnable resets the timer and flags, so a
 * re-enabled egg can hatch again.
 */
using System.Collections;
using MoreMountains.CorgiEngine;
using UnityEngine;
using System.Collections.Generic;

public class SpiderEgg : MonoBehaviour
{ 
    public float SpawnDelay = 0;

    public List<GameObject> MonstersToSpawn;
    public List<GameObject> Effects;
    public AudioClip StepSfx;
    public AudioClip BreakSfx;
    /// <summary>
    /// Counts down from SpawnDelay only once the egg is stepped on; with the default of 0 it
    /// hatches on the next Update.
    /// </summary>
    private float _timer;
    private bool _steppedOver;
    private bool _hatched;

    public bool jiggle;
    private bool movedRight;
    /// <summary>
    /// Renderer on this object or, failing that, the first one among its children. It is hidden
    /// when the egg breaks.
    /// </summary>
    private MeshRenderer mr;

    void OnEnable()
    {
        Initialization();
    }

    /// <summary>
    /// Called on enable, initializes stuff
    /// </summary>
    private void Initialization()
    {
        _timer = SpawnDelay;

        mr = GetComponent<MeshRenderer>();

        if (mr == null)
        {
            mr = GetComponentInChildren<MeshRenderer>();
        }

        mr.enabled = true;
        _steppedOver = false;
        _hatched = false;
    }

    void Update()
    {
        if (jiggle)
        {
            Jiggle();
        }

        if (_steppedOver && (_hatched==false))
        {
            _timer -= Time.deltaTime;
        }

        // _steppedOver stays true after hatching, so _hatched is what keeps the break from running
        // again on later frames.
        if (_steppedOver && (_timer <= 0) && (_hatched == false))
        {
            TriggerEggBreak();
        }
    }



    protected virtual void Jiggle()
    {
        if (movedRight)
        {

            transform.position += Vector3.left * 0.0001f;

            movedRight = false;

        }

        else
        {

            transform.position += Vector3.right * 0.0001f;

            movedRight = true;

        }
    }

    IEnumerator StartSpawn()
    {
        foreach (GameObject monsterToSpawn in MonstersToSpawn)
        {
            GameObject monster;

            monster = Instantiate(monsterToSpawn);
            monster.transform.position = this.transform.position;

            monster.GetComponent<CorgiController>().SetVerticalForce(4);
            // Int Range excludes the upper bound, so the horizontal push is a whole number from -5
            // to 4.
            monster.GetComponent<CorgiController>().SetHorizontalForce(Random.Range(-5, 5));

            // Each next monster appears 0.1 to 0.3 seconds after the one before.
            yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
        }
        

    }



    public void TriggerEggBreak()
    {
        if (BreakSfx != null)
            SoundManager.Instance.PlaySound(BreakSfx, transform.position);
        _hatched = true;
        mr.enabled = false;
        foreach(GameObject s in Effects)
        {
            s.SetActive(true);
        }

        StartCoroutine(StartSpawn());
    }

    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        // if what's colliding with the egg is not the player, we do nothing and exit
        CorgiController controller = collider.GetComponent<CorgiController>();
        if (controller == null)
        {
            return;
        }

        // Only a character whose PlayerID matches the first entry in the level's player list
        // counts; all others are ignored.
        if ((controller.GetComponent<Character>() == null) || (controller.GetComponent<Character>().PlayerID != LevelManager.Instance.Players[0].PlayerID))
        {
            return;
        }


        if (StepSfx != null)
            SoundManager.Instance.PlaySound(StepSfx, transform.position);

        // Stepping on the egg again only sets the flag again; the countdown is not restarted.
        _steppedOver = true;
    }

    protected virtual void OnTriggerExit2D(Collider2D collider)
    {
        CorgiController controller = collider.GetComponent<CorgiController>();
        if (controller == null)
        {
            return;
        }

    }
}
