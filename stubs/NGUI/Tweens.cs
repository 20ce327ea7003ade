// Stand-in for NGUI's tweens (UITweener, TweenScale, TweenPosition, TweenRotation, TweenAlpha, TweenColor, TweenTransform, UIPlayTween): from -> to over duration after delay.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = false;
	public float delay = 0f;
	public float duration = 1f;
	public int tweenGroup = 0;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool bStarted;
	float fDelayLeft;
	float fFactor;
	float fDirection = 1f;

	public float tweenFactor
	{
		get { return fFactor; }
		set { fFactor = Mathf.Clamp01(value); }
	}

	float amountPerDelta
	{
		get { return (duration > 0f ? 1f / duration : 1000f) * fDirection; }
	}

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!bStarted)
		{
			bStarted = true;
			fDelayLeft = delay;
		}
		if (fDelayLeft > 0f)
		{
			fDelayLeft -= delta;
			if (fDelayLeft > 0f) return;
			delta = -fDelayLeft;
			fDelayLeft = 0f;
		}

		fFactor += amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (fFactor > 1f || fFactor < 0f) fFactor -= Mathf.Floor(fFactor);
		}
		else if (style == Style.PingPong)
		{
			if (fFactor > 1f)
			{
				fFactor = 2f - fFactor;
				fDirection = -fDirection;
			}
			else if (fFactor < 0f)
			{
				fFactor = -fFactor;
				fDirection = -fDirection;
			}
		}

		if (style == Style.Once && (duration == 0f || fFactor > 1f || fFactor < 0f))
		{
			fFactor = Mathf.Clamp01(fFactor);
			Sample(fFactor, true);
			enabled = false;
			UITweener prev = current;
			current = this;
			try
			{
				EventDelegate.Execute(onFinished);
			}
			finally
			{
				current = prev;
			}
		}
		else
		{
			Sample(fFactor, false);
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
		else if (method == Method.EaseOut) val = Mathf.Sin(0.5f * Mathf.PI * val);
		else if (method == Method.EaseInOut) val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
		OnUpdate(val, isFinished);
	}

	public void Play(bool forward)
	{
		fDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void ResetToBeginning()
	{
		bStarted = false;
		fFactor = fDirection < 0f ? 1f : 0f;
		Sample(fFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>
	/// The tween T on go (added if missing), set to play once forward from the start over duration.
	/// </summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.bStarted = false;
		comp.duration = duration;
		comp.fFactor = 0f;
		comp.fDirection = 1f;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	protected void EndAtOnce(float duration)
	{
		if (duration <= 0f)
		{
			Sample(1f, true);
			enabled = false;
		}
	}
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

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		comp.EndAtOnce(duration);
		return comp;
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

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		comp.EndAtOnce(duration);
		return comp;
	}
}

/// <summary>
/// from and to are euler angles; the angles themselves are blended, so 0 to 360 turns a full circle.
/// </summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor);
	}
}

/// <summary>
/// Fades the alpha of the widget or panel on the same object.
/// </summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			UIRect rect = GetComponent<UIRect>();
			return rect != null ? rect.alpha : 1f;
		}
		set
		{
			UIRect rect = GetComponent<UIRect>();
			if (rect != null) rect.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.EndAtOnce(duration);
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color value
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			return widget != null ? widget.color : Color.white;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) widget.color = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		comp.EndAtOnce(duration);
		return comp;
	}
}

/// <summary>
/// Moves the object from the from transform (its own place when from is null) to the to transform:
/// world position, rotation and local scale.
/// </summary>
public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	bool bHaveStart;
	Vector3 vStartPos;
	Quaternion qStartRot;
	Vector3 vStartScale;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null) return;
		if (from == null && !bHaveStart)
		{
			bHaveStart = true;
			vStartPos = transform.position;
			qStartRot = transform.rotation;
			vStartScale = transform.localScale;
		}
		Vector3 pos = from != null ? from.position : vStartPos;
		Quaternion rot = from != null ? from.rotation : qStartRot;
		Vector3 scale = from != null ? from.localScale : vStartScale;
		transform.position = pos * (1f - factor) + to.position * factor;
		transform.localScale = scale * (1f - factor) + to.localScale * factor;
		transform.rotation = Quaternion.Slerp(rot, to.rotation, factor);
	}
}

/// <summary>
/// Plays the tweens of its group on tweenTarget (this object when null), and on its children with includeChildren.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public bool includeChildren = false;
	public bool resetOnPlay = false;

	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
		foreach (UITweener tw in tweens)
		{
			if (tw.tweenGroup != tweenGroup) continue;
			tw.Play(forward);
			if (resetOnPlay) tw.ResetToBeginning();
		}
	}
}
