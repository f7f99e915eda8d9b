using UnityEngine;

/// <summary>
/// The project's own copy of NGUI's TweenRotation, for a second rotation tween on a card that
/// already has a TweenRotation (GetComponent finds one component a type).
/// </summary>
public class TweenRotation2 : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) {
		transform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
	}
}
