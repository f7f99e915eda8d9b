// Stand-in for NGUI 2.x SpringPosition: moves localPosition towards target on Update while enabled;
// when close it snaps, sends callWhenFinished to eventReceiver (or to its own object when none is
// set) and disables itself.
using UnityEngine;

public class SpringPosition : MonoBehaviour {
	public float strength = 10f;
	public bool worldSpace;
	public bool ignoreTimeScale;
	public GameObject eventReceiver;
	public string callWhenFinished;
	[SerializeField] Vector3 mTarget = Vector3.zero;
	float mThreshold;

	public Vector3 target { get { return mTarget; } set { mTarget = value; mThreshold = 0f; } }

	void Update() {
		float delta = Time.deltaTime;
		Vector3 pos = worldSpace ? transform.position : transform.localPosition;
		if (mThreshold == 0f) mThreshold = Mathf.Max((mTarget - pos).magnitude * 0.001f, 0.001f);
		pos = Vector3.Lerp(pos, mTarget, SpringLerp(strength, delta));
		bool done = mThreshold >= (mTarget - pos).magnitude;
		if (done) pos = mTarget;
		if (worldSpace) transform.position = pos; else transform.localPosition = pos;
		if (!done) return;
		mThreshold = 0f;
		if (!string.IsNullOrEmpty(callWhenFinished)) {
			GameObject receiver = ReferenceEquals(eventReceiver, null) ? gameObject : eventReceiver;
			receiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		enabled = false;
	}

	// NGUIMath.SpringLerp: the share of the distance covered in deltaTime (one Lerp a millisecond).
	static float SpringLerp(float strength, float deltaTime) {
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		return 1f - Mathf.Pow(1f - Mathf.Clamp01(0.001f * strength), ms);
	}
}
