/*
 * Recharge point that sets the first player's amulet ready flag when activated, then locks itself
 * for TimeToRecharge seconds. While locked, it hides the active effect and shows no prompt. Update
 * counts the lock down and restores readiness and the effect.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;


public class AmuletRecharger : ButtonActivated

{
	public AudioClip RechargeSound;
	protected CharacterUseScroll _cus;

	public bool ReadyToRecharge;

	public float TimeToRecharge;

	float _timeLeft;

	public GameObject Effect;

	public GameObject ActiveEffect;

	void Start()
	{
		// Needs the level's first player to carry a CharacterUseScroll.
		_cus = LevelManager.Instance.Players[0].GetComponent<CharacterUseScroll>();
		ReadyToRecharge = true;
		if (ActiveEffect!=null)
		{
			ActiveEffect.SetActive(true);
		}
	}

	void Update()
	{
		if (!ReadyToRecharge)
		{

		// The timer only runs while not ready. With TimeToRecharge 0, readiness returns on the
		// next frame.
		if (_timeLeft>0){_timeLeft-=Time.deltaTime;}

		else
			{
				ReadyToRecharge=true;
				if (ActiveEffect!=null)
				{
					ActiveEffect.SetActive(true);
				}
			}

		}
	}


	public override  void TriggerButtonAction()
	{
		if (ReadyToRecharge)
		{
			_cus.AmuletReady =true;
			ReadyToRecharge=false;
			_timeLeft = TimeToRecharge;
			if (RechargeSound!=null)
			{
				PersistentSingleton<SoundManager>.Instance.PlaySound(RechargeSound, transform.position, 0f, false);
			}
			if (Effect!=null)
			{
				// The one-shot effect is spawned as a child of this object.
				Instantiate (Effect, transform);
			}
			if (ActiveEffect!=null)
			{
				ActiveEffect.SetActive(false);
			}
		}
	}


	public override void ShowPrompt(Collider2D atCollider = null)
		{
		if (ReadyToRecharge)
			{
				GUIManager.Instance.ShowAmuletRechargeText();

			}
		}


}
