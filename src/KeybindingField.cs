/*
 * Lets the player rebind one named InputManager button, either its primary or its alternate key,
 * by clicking the field and pressing a key. A click sets waitingOnKey; Update then tints the field
 * green and waits for a key press. When a key comes, the field applies it and asks the manager to
 * broadcast it, and every subscribed field clears its own slot if it holds that key. Start
 * subscribes to the broadcast, so Manager must be assigned before then.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;
using Rewired;

public class KeybindingField : MonoBehaviour, IPointerClickHandler {

	public KeybindingManager Manager;
	public string Key;
	public bool AltKeyCode;

	UnityEngine.UI.Image _img;
	InputManager _im;
	UnityEngine.UI.InputField _if;

	bool waitingOnKey = false;

	// Use this for initialization
	void Start () {
		_im = Singleton<InputManager>.Instance;
		_if = GetComponent<UnityEngine.UI.InputField>();
		_img = GetComponent<UnityEngine.UI.Image>();
		UpdateText();
		Manager.UpdatedKeyCB += CheckForConflict;
	}

	void Update()
	{
		//if text field selected, listen for next key pressed and bind it after waiting
		if(waitingOnKey)
		{
			_img.color = Color.green;
			if(Input.anyKeyDown)
			{
				// Every KeyCode held this frame is applied in enum order, so with several held the
				// last one wins. Left and right mouse buttons are skipped so a click can't become
				// the binding.
				foreach(KeyCode code in System.Enum.GetValues(typeof(KeyCode)))
				{
					if(Input.GetKey(code) && code != KeyCode.Mouse0 && code != KeyCode.Mouse1)
					{
						SetKey(code);
						Manager.CheckForConflicts(Key, code);
					}
				}
				// Waiting ends after any key-down frame, even if only a skipped mouse button was
				// pressed; the binding is then left unchanged.
				waitingOnKey = false;
				_img.color = Color.white;
				UpdateText();
			}
		}
	}

	void SetKey(KeyCode code)
	{
		MMInput.IMButton button = Singleton<InputManager>.Instance.GetButton(Key);
		if(AltKeyCode)
			button.ButtonKeyCodeAlt = code;
		else
			button.ButtonKeyCode = code;
	}

	/// <summary>
	/// A field whose Key matches the caller ignores the broadcast, which includes the primary and
	/// alternate fields of the same button.
	/// </summary>
	public void CheckForConflict(string caller, KeyCode code)
	{
		//Handle when manager specifies self calling
		if(caller == Key)
			return; 

		// Only the slot this field edits is compared; a match is cleared to KeyCode.None.
		if(!AltKeyCode && Singleton<InputManager>.Instance.GetButton(Key).ButtonKeyCode == code)
		{
			SetKey(KeyCode.None);
		}
		if(AltKeyCode && Singleton<InputManager>.Instance.GetButton(Key).ButtonKeyCodeAlt == code)
		{
			SetKey(KeyCode.None);
		}
		UpdateText();
	}

	void UpdateText()
	{
		if(AltKeyCode)
		{
			_if.text = Singleton<InputManager>.Instance.GetButtonKeyCodeAlt(Key).ToString();
		}
		else
		{
			// Only the primary text strips "Alpha", so Alpha1 shows as "1"; the alternate key text
			// is shown unchanged.
			_if.text = Singleton<InputManager>.Instance.GetButtonKeyCode(Key).ToString().Replace("Alpha", string.Empty);
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		Debug.Log("Waiting for new " + Key + " key");
		waitingOnKey = true;
	}
}
