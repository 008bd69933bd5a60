/*
 * Shows and hides one tutorial screen by driving alpha and scale tweens on the screen, its footer
 * and its HUD elements, and it swaps controller-specific prompts every frame. ScreenFadeIn
 * activates the object and plays the fades forward. TypingEnd marks typing done, fades in the
 * footer and notifies TutorialManager.tManager. ScreenFadeOut reverses the fades and deactivates
 * the object half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * This class manages a screen in the tutorial.
 **/
public class TutorialScreen : OgreBehaviour 
{
	/* Screen fade */
	[SerializeField]
	[Header("Screen Fade")]
	private TweenAlpha screenAlpha;
	[SerializeField]
	[Header("Footer")]
	private TweenAlpha footerWidget;
	[SerializeField]
	private List<TweenAlpha> footer;

	/* Button flashes */
	[SerializeField]
	[Header("Button Flash")]
	private List<TweenAlpha> bFlash;

	/* HUD */
	[Header("HUD")]
	[SerializeField]
	private List<TweenAlpha> hudObj;
	[SerializeField]
	private List<TweenScale> hudScaleObj;
	[SerializeField]
	private List<GameObject> hudObjs;

	/* X360 UI */
	[SerializeField]
	[Header("Xbox UI")]
	private List<GameObject> x360UI;

	/* PS UI */
	[Header("PS UI")]
	[SerializeField]
	private List<GameObject> psUI;

	/* PC UI */
	[Header("PC UI")]
	[SerializeField]
	private List<GameObject> pcUI;

	/* Typing complete */
	private bool typingComplete = false;

	/**
	 * Update
	 **/
	public override void Update()
	{
		// Runs every frame so the button prompts follow any input change.
		UIUpdate();
	}

	/**
	 * Screen typing status complete.
	 **/
	public bool IsTypingComplete()
	{
		return typingComplete;
	}

	/**
	 * Screen typing has ended.
	 **/
	public void TypingEnd()
	{
		// The flag is set before TutorialManager is told, so IsTypingComplete already reads true
		// during that call.
		typingComplete = true;

		if(footerWidget != null)
		{
			footerWidget.ResetToBeginning();
			footerWidget.PlayForward();
		}

		TutorialManager.tManager.TypingEnd();
	}

	/**
	 * Resets the tutorial screen.
	 **/
	public void ResetTut()
	{
		screenAlpha.ResetToBeginning();
		typingComplete = false;
		gameObject.SetActive(false);
	}
	
	/**
	 * Fades the screen in.
	 **/
	public void ScreenFadeIn()
	{
		// Rewinds the footer so it stays at its start value until TypingEnd plays it.
		if(footerWidget != null)
			footerWidget.ResetToBeginning();

		typingComplete = false;

		gameObject.SetActive(true);
		screenAlpha.ResetToBeginning();
		screenAlpha.PlayForward();

		foreach(TweenAlpha h in hudObj)
			h.PlayForward();

		foreach(GameObject h in hudObjs)
			h.SetActive(true);

		foreach(TweenScale h in hudScaleObj)
			h.enabled = true;
	}
	
	/**
	 * Fades the screen out.
	 **/
	public void ScreenFadeOut()
	{		
		foreach(TweenAlpha h in hudObj)
			h.PlayReverse();

		foreach(TweenScale h in hudScaleObj)
		{
			h.enabled = false;
			// Disabling the tween only stops further updates, so each value is also put back to
			// its start.
			h.value = h.from;
		}

		foreach(GameObject h in hudObjs)
			h.SetActive(false);

		// A coroutine cannot start on an inactive object, so the footer fade and the delayed
		// shutdown run only while the screen is active.
		if(gameObject.activeInHierarchy)
		{
			foreach(TweenAlpha f in footer)
			{
				f.ResetToBeginning();
				f.PlayForward();
			}

			screenAlpha.PlayReverse();

			StartCoroutine(DelayOff());
		}
	}

	/* Delays turning the object off */
	private IEnumerator DelayOff()
	{
		// WaitForSeconds counts scaled time, so a zero time scale delays the hiding.
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
	}

	/**
	 * Makes the button flash.
	 **/
	public void ButtonFlash()
	{
		foreach(TweenAlpha f in bFlash)
		{
			// Every call sets each flash tween to a 0.1 s duration, replacing any inspector value.
			f.duration = 0.1f;
			f.ResetToBeginning();
			f.PlayForward();
		}
	}

	/**
	 * Updates the UI to match the current user input.
	 **/
	private void UIUpdate()
	{
		// Xbox 360 and Xbox One share one prompt set, and PS3 and PS4 share another.
		if(InputManager.input.IsX360() || InputManager.input.IsXBone())
		{
			foreach(GameObject o in x360UI)
				o.SetActive(true);
			foreach(GameObject o in pcUI)
				o.SetActive(false);
			foreach(GameObject o in psUI)
				o.SetActive(false);
		}
		else if(InputManager.input.IsPS3() || InputManager.input.IsPS4())
		{
			foreach(GameObject o in x360UI)
				o.SetActive(false);
			foreach(GameObject o in pcUI)
				o.SetActive(false);
			foreach(GameObject o in psUI)
				o.SetActive(true);
		}
		else
		{
			// Any other input falls back to the PC prompts.
			foreach(GameObject o in x360UI)
				o.SetActive(false);
			foreach(GameObject o in pcUI)
				o.SetActive(true);
			foreach(GameObject o in psUI)
				o.SetActive(false);
		}
	}
}
