/*
 * Passes ToggleCollider calls on to the KeyGate found on this object or a parent.
 */
using UnityEngine;

public class KeyGateAnimConnector : MonoBehaviour
{
	MoreMountains.CorgiEngine.KeyGate _kg;

	// Use this for initialization
	void Start()
	{
		_kg = GetComponentInParent<MoreMountains.CorgiEngine.KeyGate>();
	}

	public void ToggleCollider()
	{
		_kg.ToggleCollider();
	}
}
