/*
 * Tooltip popup that enables its sound if allowed and destroys itself after closing.
 */
using UnityEngine;

public class ToolTipPopupCtrl : MonoBehaviour {
		
	void Start () {
		if(GameManager.Instance.player.prefrences.soundOn) {
			this.transform.GetComponent<AudioSource>().enabled = true;
		}
	}
	
	void OnCloseAnimCompleted() {
		Destroy(this.gameObject);
	}
}
