/*
 * Runs the inherited per-update AI, then switches off the slowing area object once this character
 * is dead.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;




public class AIShootOnSightSlowingMobs : AIShootOnSightExtended

{
	public GameObject SlowingArea;

	protected override void UpdateHandler()
	{
		base.UpdateHandler ();

		if (_character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead)
		{
			SlowingArea.SetActive(false);
		}
	}

}
