/*
 * Acts only on clicks on CloseBtnTexture, closing the open panel through the GameplayManager.
 */
using UnityEngine;

public class DealerOptCtrl : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	void OnClick () {
		if(name == "CloseBtnTexture"){
			transform.parent.parent.GetComponent<GameplayManager>().CloseOpendPanel();
		}
	}
}
