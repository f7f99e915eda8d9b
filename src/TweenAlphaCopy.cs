using UnityEngine;

/// <summary>
/// The project's own copy of NGUI's TweenAlpha, for a second alpha tween on an object that already
/// has a TweenAlpha (GetComponent finds one component a type). It fades the object's UIPanel if it
/// has one, else the first widget on it or below it.
/// </summary>
public class TweenAlphaCopy : UITweener {
	public float from = 1f;
	public float to = 1f;

	public float alpha {
		get {
			UIPanel[] panels = GetComponents<UIPanel>();
			if(panels.Length > 0) return panels[0].alpha;
			UIWidget widget = GetComponentInChildren<UIWidget>();
			return !ReferenceEquals(widget, null) ? widget.alpha : 0f;
		}
		set {
			UIPanel[] panels = GetComponents<UIPanel>();
			if(panels.Length > 0) {
				panels[0].alpha = value;
				return;
			}
			UIWidget widget = GetComponentInChildren<UIWidget>();
			if(!ReferenceEquals(widget, null)) widget.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) {
		alpha = Mathf.Lerp(from, to, factor);
	}
}
