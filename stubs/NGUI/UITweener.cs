// Stand-in for NGUI's tweens (UITweener, TweenAlpha, EventDelegate): they run a value from "from" to "to" over
// time along their curve and call what the scene wires to their end.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public AnimationCurve animationCurve = new AnimationCurve();
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float factor;
	float direction = 1f;
	float waited;

	public void PlayForward() { Play(1f); }
	public void PlayReverse() { Play(-1f); }

	void Play(float dir)
	{
		direction = dir;
		waited = 0f;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		waited = 0f;
		factor = direction > 0f ? 0f : 1f;
		Sample(factor);
	}

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (waited < delay)
		{
			waited += dt;
			return;
		}
		factor += direction * (duration > 0f ? dt / duration : 1f);
		bool finished = false;
		if (style == Style.Loop && factor > 1f) factor -= 1f;
		else if (style == Style.PingPong && (factor > 1f || factor < 0f))
		{
			direction = -direction;
			factor = Mathf.Clamp01(factor);
		}
		else if (style == Style.Once && (factor >= 1f || factor <= 0f))
		{
			factor = Mathf.Clamp01(factor);
			finished = true;
		}
		Sample(factor);
		if (!finished) return;
		enabled = false;
		foreach (EventDelegate d in onFinished.ToArray()) d.Execute();
	}

	void Sample(float f) { OnUpdate(animationCurve.Evaluate(f)); }

	protected abstract void OnUpdate(float value);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : 1f; }
		set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
	}

	protected override void OnUpdate(float v) { value = from + (to - from) * v; }
}

// a call that the scene wires to a widget's event
[System.Serializable]
public class EventDelegate
{
	[SerializeField]
	MonoBehaviour mTarget;
	[SerializeField]
	string mMethodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public void Execute() { if (mTarget != null) Engine.Send(mTarget, mMethodName); }
}
