// Stand-in for NGUI 2.x tweens: UITweener and TweenPosition, TweenScale, TweenRotation, TweenAlpha,
// TweenColor. A tween runs on Update while enabled; a Once tween, when done, sends callWhenFinished
// (with the tween) to eventReceiver, or to its own object when none is set, and disables itself.
using UnityEngine;

/// <summary>
/// Each frame after the delay, the factor moves by amountPerDelta times the frame time. It wraps or
/// bounces according to style, is eased by method, and is handed to the subclass's OnUpdate, which
/// writes a transform or widget value. Play runs the tween backwards by flipping the sign of
/// amountPerDelta.
/// </summary>
public abstract class UITweener : MonoBehaviour {
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public bool steeperCurves;
	public int tweenGroup;
	public GameObject eventReceiver;
	public string callWhenFinished;

	bool mStarted;
	float mStartTime;
	float mDuration;
	float mAmountPerDelta = 1000f;
	float mFactor;

	public float amountPerDelta {
		get {
			if (mDuration != duration) {
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}
	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	void Update() {
		// ignoreTimeScale is never read here: the delay and progress always follow scaled game
		// time, unlike NGUI, which uses unscaled time when that flag is set.
		float delta = Time.deltaTime;
		float time = Time.time;
		if (!mStarted) {
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		mFactor += amountPerDelta * delta;
		if (style == Style.Loop) {
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		} else if (style == Style.PingPong) {
			if (mFactor > 1f) {
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			} else if (mFactor < 0f) {
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f)) {
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			if (!string.IsNullOrEmpty(callWhenFinished)) {
				GameObject receiver = ReferenceEquals(eventReceiver, null) ? gameObject : eventReceiver;
				receiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
			// Disabled unless the handler played it again.
			if (mFactor == 1f && mAmountPerDelta > 0f || mFactor == 0f && mAmountPerDelta < 0f) enabled = false;
		} else Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished) {
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) {
			val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
			if (steeperCurves) val *= val;
		} else if (method == Method.EaseOut) {
			val = Mathf.Sin(0.5f * Mathf.PI * val);
			if (steeperCurves) { val = 1f - val; val = 1f - val * val; }
		} else if (method == Method.EaseInOut) {
			const float pi2 = Mathf.PI * 2f;
			val = val - Mathf.Sin(val * pi2) / pi2;
			if (steeperCurves) {
				val = val * 2f - 1f;
				float sign = Mathf.Sign(val);
				val = 1f - Mathf.Abs(val);
				val = 1f - val * val;
				val = sign * val * 0.5f + 0.5f;
			}
		} else if (method == Method.BounceIn) val = BounceLogic(val);
		else if (method == Method.BounceOut) val = 1f - BounceLogic(1f - val);
		OnUpdate(val, isFinished);
	}

	static float BounceLogic(float val) {
		if (val < 0.363636f) val = 7.5685f * val * val;
		else if (val < 0.727272f) val = 7.5625f * (val -= 0.545454f) * val + 0.75f;
		else if (val < 0.909090f) val = 7.5625f * (val -= 0.818181f) * val + 0.9375f;
		else val = 7.5625f * (val -= 0.9545454f) * val + 0.984375f;
		return val;
	}

	// Plays forward or in reverse from where the tween is.
	public void Play(bool forward) {
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
	}

	// Back to the start of the current direction (the values are set at once); the delay counts again.
	public void Reset() {
		mStarted = false;
		mFactor = mAmountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	public Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void OnUpdate(float factor, bool isFinished) { position = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float factor, bool isFinished) { scale = from * (1f - factor) + to * factor; }
}

public class TweenRotation : UITweener {
	public Vector3 from;
	public Vector3 to;

	public Quaternion rotation { get { return transform.localRotation; } set { transform.localRotation = value; } }
	protected override void OnUpdate(float factor, bool isFinished) { rotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor); }
}

// Acts on the object's UIPanel if it has one, else on the first widget on it or below it.
public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	public float alpha {
		get {
			UIPanel panel = NGUITools.Find<UIPanel>(gameObject);
			if (!ReferenceEquals(panel, null)) return panel.alpha;
			UIWidget widget = GetComponentInChildren<UIWidget>();
			return ReferenceEquals(widget, null) ? 0f : widget.alpha;
		}
		set {
			UIPanel panel = NGUITools.Find<UIPanel>(gameObject);
			if (!ReferenceEquals(panel, null)) { panel.alpha = value; return; }
			UIWidget widget = GetComponentInChildren<UIWidget>();
			if (!ReferenceEquals(widget, null)) widget.alpha = value;
		}
	}
	protected override void OnUpdate(float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }
}

// Acts on the first widget on the object or below it.
public class TweenColor : UITweener {
	public Color from = Color.white;
	public Color to = Color.white;

	public Color color {
		// With no widget, this gets black and sets nothing, where NGUI would fall back to a light
		// or the renderer's material.
		get { UIWidget widget = GetComponentInChildren<UIWidget>(); return ReferenceEquals(widget, null) ? Color.black : widget.color; }
		set { UIWidget widget = GetComponentInChildren<UIWidget>(); if (!ReferenceEquals(widget, null)) widget.color = value; }
	}
	protected override void OnUpdate(float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }
}
