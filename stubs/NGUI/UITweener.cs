// Stands in for the NGUI toolkit: UITweener and the tweens (alpha, position, scale, rotation, color, height), run by the frame loop.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong, PingPongOnce }

	public static UITweener current;

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	public float mFactor;
	// While set, the tween holds where it is.
	public bool bWaitTween;
	float mAmountPerDelta = 1000f;
	bool mStarted;
	bool mReversed;
	float mWait;

	float amountPerDelta
	{
		get
		{
			float f = (duration > 0f) ? 1f / duration : 1000f;
			return (mAmountPerDelta < 0f) ? -f : f;
		}
	}

	// Which way the tween last ran.
	public AnimationOrTween.Direction direction { get { return (amountPerDelta < 0f) ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; } }

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	// Advances by Time.deltaTime / duration once the delay has passed; a finished Once or PingPongOnce
	// tween turns itself off and then calls onFinished.
	void Update()
	{
		if (bWaitTween) return;
		// Frame time here is always Time.deltaTime, so a time scale of 0 halts the tween; NGUI's
		// UITweener reads unscaled time by default (ignoreTimeScale) and keeps running.
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			delta = 0f;
			mStarted = true;
			mWait = delay;
		}
		if (mWait > 0f)
		{
			mWait -= delta;
			if (mWait > 0f) return;
			delta = -mWait;
			mWait = 0f;
		}

		float step = amountPerDelta;
		mFactor += (duration == 0f) ? ((step < 0f) ? -1f : 1f) : step * delta;
		bool bFlipped = false;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= (float)System.Math.Floor(mFactor);
		}
		else if (style == Style.PingPong || style == Style.PingPongOnce)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - (float)System.Math.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
				mReversed = !mReversed;
				bFlipped = true;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= (float)System.Math.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
				mReversed = !mReversed;
				bFlipped = true;
			}
		}

		bool bDone = (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
			|| (style == Style.PingPongOnce && bFlipped && !mReversed);
		if (bDone)
		{
			// PingPongOnce ends back where it started
			if (style == Style.PingPongOnce) mFactor = (mAmountPerDelta > 0f) ? 0f : 1f;
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (current != this)
			{
				UITweener before = current;
				current = this;
				EventDelegate.Execute(onFinished);
				current = before;
			}
		}
		else Sample(mFactor, false);
	}

	void Sample(float factor, bool isFinished)
	{
		// The factor reaches OnUpdate unshaped, while NGUI's Sample first passes it through the
		// tween's method and animationCurve, which leave it linear with their defaults.
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(mAmountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		mReversed = false;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
		Update();
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mReversed = false;
		mFactor = (amountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	public abstract void SetStartToCurrentValue();

	protected abstract void OnUpdate(float factor, bool isFinished);

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mReversed = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.mAmountPerDelta);
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return (p != null) ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) { w.alpha = value; return; }
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public override void SetStartToCurrentValue() { from = value; }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = from * (1f - factor) + to * factor; }

	public override void SetStartToCurrentValue() { from = transform.localPosition; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = from * (1f - factor) + to * factor; }

	public override void SetStartToCurrentValue() { from = transform.localScale; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		if (duration <= 0f)
		{
			comp.OnUpdate(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor)));
	}

	public override void SetStartToCurrentValue() { from = transform.localRotation.eulerAngles; }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, factor);
	}

	public override void SetStartToCurrentValue()
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) from = w.color;
	}
}

public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.height = Mathf.RoundToInt(from * (1f - factor) + to * factor);
	}

	public override void SetStartToCurrentValue()
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) from = w.height;
	}
}
