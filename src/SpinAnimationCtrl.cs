/*
 * Animation event: hides the spin object and notifies the PlayerCtrl three levels up.
 */
using UnityEngine;

public class SpinAnimationCtrl : MonoBehaviour {
	
	void SpinAnimCompleted() {
		this.transform.gameObject.SetActive(false);
		this.transform.parent.parent.parent.GetComponent<PlayerCtrl>().OnSpinAnimCompleted();
	}
}
