using UnityEngine;

public class BonusChipAniCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	//This function is called when animation is completed
	void BonusChipAnimCompleted () {
		// The parent must carry a StorePanelCtrl; notify it first, then remove this chip.
		transform.parent.GetComponent<StorePanelCtrl>().OnPlaySpinAnimCompleted();

		Destroy(gameObject);
	}

}
