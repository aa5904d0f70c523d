/*
 * Hides the target panel when clicked if minimize is set; otherwise opens the panel at 50x50,
 * copies this object's sprite into the panel's first child Image, and lets Update grow it toward
 * 1066x600. Start must have run before a click so the sizes and sprite are set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class JournalPageMaximizer : MonoBehaviour, IPointerClickHandler {

	public RectTransform JournalPageToMaximize;

	private Image ImageToMaximize;

	private Vector2 initialSize;

	private Vector2 maxSize;

	private bool startMaximize;

	public bool minimize;

	private Sprite maxSprite;

	void Start()
	{
		maxSize = new Vector2(1066,600);
		initialSize = new Vector2(50,50);
		ImageToMaximize = JournalPageToMaximize.GetComponentInChildren<Image>();
		maxSprite = GetComponent<Image>().sprite;
	}
           
	void Update () 
	{
		if(startMaximize)
		{
			// Each frame closes a share of the remaining gap equal to deltaTime*5, so growth is
			// fast at first and slows near the target.
			JournalPageToMaximize.sizeDelta = Vector2.Lerp( JournalPageToMaximize.sizeDelta, maxSize, Time.deltaTime* 5f);

			// Lerp never quite reaches the target, so growth stops once width passes 95% of 1066
			// (about 1012.7).
			if(JournalPageToMaximize.sizeDelta.x >= maxSize.x * 0.95f)
			{
				startMaximize = false;
			}

		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if(minimize)
		{
			JournalPageToMaximize.gameObject.SetActive(false);
		}
		else
		{
			startMaximize = true;

			JournalPageToMaximize.sizeDelta = initialSize;

			JournalPageToMaximize.gameObject.SetActive(true);

			if(ImageToMaximize != null)
			{
				ImageToMaximize.sprite = maxSprite;
			}
		}
	}
}
