// Stand-in for NGUI's example script Spin: turns the object at rotationsPerSecond while enabled.
using UnityEngine;

public class Spin : MonoBehaviour {
	public Vector3 rotationsPerSecond = new Vector3(0f, 0f, 0.1f);

	void Update() {
		Transform t = transform;
		t.localRotation = t.localRotation * Quaternion.Euler(rotationsPerSecond * (Time.deltaTime * 360f));
	}
}
