/*
 * Slides the object left and right between offsets Range.x and Range.y from its starting x at
 * Speed units per second. It can shake the main camera every frame, and it keeps a looping sound
 * playing only while enabled.
 */
using UnityEngine;

using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

public class LaserHeadMover : MonoBehaviour {

	public float Speed =1.0f;
	 
	public Vector2 Range = new Vector2(-10,10);
	Vector2 _initialPos;

	public AudioClip Sfx;
	BoxCollider2D coll;
	public bool goingRight;
	public bool shake;

	AudioSource _sound;
	// Use this for initialization
	void Start () {
		coll = GetComponent<BoxCollider2D>();
		// Example: start x=5 with Range (-10,10) turns around at x≥15 and at x≤-5.
		_initialPos = coll.transform.position;
	}

	public void OnEnable()
	{
		// Checking _sound keeps a second enable without a disable in between from starting a
		// second loop.
		if (Sfx != null && _sound == null)
        { 
            _sound = PersistentSingleton<SoundManager>.Instance.PlaySound(Sfx, transform.position,1f,true);
        }

	}

	public void OnDisable()
	{
		if(Sfx != null)
        { 
            SoundManager.Instance.StopLoopingSound(_sound);
			// Cleared so the next OnEnable starts a new loop.
			_sound = null;
        }
	}

	void Update () {

		if(shake)
			Camera.main.GetComponent<CameraShake>().Shake(Time.deltaTime, 0.05f);
		
		if(goingRight)
		{
			coll.transform.position += Vector3.right * Time.deltaTime * Speed;
			// The object can move up to Speed*deltaTime past a bound before it turns.
			if(coll.transform.position.x >= _initialPos.x + Range.y)
			{
				goingRight = false;
			}
		}else if(!goingRight)
		{
			coll.transform.position += Vector3.left * Time.deltaTime * Speed;
			if(coll.transform.position.x <= _initialPos.x + Range.x)
			{
				goingRight = true;
			}	
		}
	}
}
