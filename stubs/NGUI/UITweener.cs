// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenColor, TweenPosition, TweenScale, TweenRotation) and
// EventDelegate: while enabled, a tween runs its factor from 0 to 1 (or back) over its duration, after its delay,
// maps it through its curve and sets its value between "from" and "to"; at the end it calls what the scene wires
// to it.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public AnimationCurve animationCurve = new AnimationCurve();
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	[SerializeField]
	bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float factor;
	float direction = 1f;
	bool started;
	float startTime;

	public void PlayForward() { Play(1f); }
	public void PlayReverse() { Play(-1f); }

	void Play(float dir)
	{
		direction = dir;
		enabled = true;
	}

	// back to the start of the way it plays (the "to" end when it plays in reverse); the delay counts again
	public void ResetToBeginning()
	{
		started = false;
		factor = direction > 0f ? 0f : 1f;
		Sample();
	}

	void OnDisable() { started = false; }

	void Update()
	{
		float now = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		if (!started)
		{
			started = true;
			startTime = now + delay;
		}
		if (now < startTime) return;

		float step = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		factor += direction * (duration > 0f ? step / duration : 1000f);
		bool finished = false;
		if (style == Style.Loop)
		{
			if (factor > 1f || factor < 0f) factor -= Mathf.Floor(factor);
		}
		else if (style == Style.PingPong)
		{
			if (factor > 1f)
			{
				factor = 2f - factor;
				direction = -direction;
			}
			else if (factor < 0f)
			{
				factor = -factor;
				direction = -direction;
			}
		}
		else if (factor >= 1f || factor <= 0f)
		{
			factor = Mathf.Clamp01(factor);
			finished = true;
		}
		Sample();
		if (!finished) return;
		enabled = false;
		foreach (EventDelegate d in onFinished.ToArray()) d.Execute();
	}

	void Sample()
	{
		float f = Mathf.Clamp01(factor);
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(f) : f);
	}

	// sets the tweened value for the curve's output f (0 = from, 1 = to)
	protected abstract void OnUpdate(float f);

	// the renderer's material, for tweens on 3D objects that have no widget
	internal Material TargetMaterial()
	{
		Renderer r = GetComponent<Renderer>();
		return r != null ? r.material : null;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// the widget's (or panel's) alpha, else the alpha of the renderer's material
	public float value
	{
		get
		{
			UIRect rect = GetComponent<UIRect>();
			if (rect != null) return rect.alpha;
			Material m = TargetMaterial();
			return m != null ? m.color.a : 1f;
		}
		set
		{
			UIRect rect = GetComponent<UIRect>();
			if (rect != null)
			{
				rect.alpha = value;
				return;
			}
			Material m = TargetMaterial();
			if (m == null) return;
			Color c = m.color;
			c.a = value;
			m.color = c;
		}
	}

	protected override void OnUpdate(float f) { value = Mathf.Lerp(from, to, f); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	// the widget's colour, else the colour of the renderer's material
	protected override void OnUpdate(float f)
	{
		Color c = Color.Lerp(from, to, f);
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
		{
			w.color = c;
			return;
		}
		Material m = TargetMaterial();
		if (m != null) m.color = c;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float f) { value = from * (1f - f) + to * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float f) { value = from * (1f - f) + to * f; }
}

// turns the object between two sets of Euler angles
public class TweenRotation : UITweener
{
	[SerializeField]
	Vector3 from;
	[SerializeField]
	Vector3 to;

	protected override void OnUpdate(float f)
	{
		transform.localRotation = Quaternion.Euler(from * (1f - f) + to * f);
	}
}

// a call that the scene wires to a widget's event, with the arguments the scene gives it
[System.Serializable]
public class EventDelegate
{
	[SerializeField]
	MonoBehaviour mTarget;
	[SerializeField]
	string mMethodName;
	[SerializeField]
	object[] mParameters;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		mParameters = new object[0];
	}

	internal EventDelegate(MonoBehaviour target, string methodName, params object[] parameters) : this(target, methodName)
	{
		mParameters = parameters;
	}

	public void Execute() { if (mTarget != null) Engine.Send(mTarget, mMethodName, mParameters); }
}
