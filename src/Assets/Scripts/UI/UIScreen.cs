using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// A tab, window or prompt of the menus. It opens by activating its object and playing its tweens forward, and closes
// by playing them back and deactivating the object once they are done. The tweens run on real time, and so does the
// screen, so it opens and closes in pause too. While its tweens run it is in transit.
public class UIScreen : OgreBehaviour
{
	[SerializeField]
	private List<UITweener> tweens;

	private bool open;
	private float transitEnd;
	private Coroutine closing;

	void Awake()
	{
		open = gameObject.activeSelf;
	}

	// shown again (its parent came back) after it was closed: it finishes closing
	public override void EnableMore()
	{
		if (!open)
			closing = StartCoroutine(Hide());
	}

	public void Enable(bool enable)
	{
		if (enable)
			OpenScreen();
		else
			CloseScreen();
	}

	public void OpenScreen()
	{
		if (open && gameObject.activeSelf)
			return;
		bool hidden = !gameObject.activeSelf;
		open = true;
		if (closing != null)
		{
			StopCoroutine(closing);
			closing = null;
		}
		gameObject.SetActive(true);
		foreach (UITweener tween in tweens)
		{
			tween.PlayForward();
			if (hidden)
				tween.ResetToBeginning();
		}
		transitEnd = Time.realtimeSinceStartup + TweenTime();
	}

	public void CloseScreen()
	{
		if (!gameObject.activeInHierarchy)
		{
			open = false;
			gameObject.SetActive(false);
			return;
		}
		if (!open)
			return;
		open = false;
		foreach (UITweener tween in tweens)
			tween.PlayReverse();
		transitEnd = Time.realtimeSinceStartup + TweenTime();
		closing = StartCoroutine(Hide());
	}

	// shut at once, its tweens back at their start
	public void ForceOff()
	{
		open = false;
		if (closing != null)
		{
			StopCoroutine(closing);
			closing = null;
		}
		foreach (UITweener tween in tweens)
		{
			tween.PlayForward();
			tween.ResetToBeginning();
			tween.enabled = false;
		}
		transitEnd = 0f;
		gameObject.SetActive(false);
	}

	// up, or still fading out
	public bool IsActive()
	{
		return gameObject.activeInHierarchy;
	}

	public bool InTransit()
	{
		return Time.realtimeSinceStartup < transitEnd;
	}

	private IEnumerator Hide()
	{
		while (Time.realtimeSinceStartup < transitEnd)
			yield return null;
		closing = null;
		gameObject.SetActive(false);
	}

	private float TweenTime()
	{
		float time = 0f;
		foreach (UITweener tween in tweens)
			time = Mathf.Max(time, tween.delay + tween.duration);
		return time;
	}
}
