using UnityEngine;

/// <summary>
/// The project's own copy of NGUI's TweenAlpha, for a second alpha tween on an object that already
/// has a TweenAlpha (GetComponent finds one component a type). It fades the object's UIPanel if it
/// has one, else the first widget on it or below it.
/// </summary>
public class TweenAlphaCopy : UITweener {
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished) {
		float alpha = Mathf.Lerp(from, to, factor);
		UIPanel[] panels = GetComponents<UIPanel>();
		if(panels.Length > 0) {
			panels[0].alpha = alpha;
			return;
		}
		UIWidget widget = GetComponentInChildren<UIWidget>();
		if(!ReferenceEquals(widget, null)) widget.alpha = alpha;
	}
}
