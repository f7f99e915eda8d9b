/*
 * Close button; on click the grandparent GameplayManager closes its open panel.
 */
using UnityEngine;

public class InfoOptCtrl : MonoBehaviour {

	void Start () {
	
	}
	void OnClick() {
		if(this.name == "CloseBtnTexture") {			
			this.transform.parent.parent.GetComponent<GameplayManager>().CloseOpendPanel();
		}
	}
	
}
