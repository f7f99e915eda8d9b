/*
 * Closes the table's open panel through GameplayManager two levels up when CloseBtnTexture is
 * clicked.
 */
using UnityEngine;

public class ChatOptCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick () {
		if(name=="CloseBtnTexture")
		{
			transform.parent.parent.GetComponent<GameplayManager>().CloseOpendPanel();
		}
	}
}
