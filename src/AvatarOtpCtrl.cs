/*
 * Closes the lobby's opened panel on a CloseBtnTexture click, but only when the object two levels
 * up is named LobbyScreen(Clone).
 */
using UnityEngine;

public class AvatarOtpCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	void OnClick()
	{
		if(name=="CloseBtnTexture" && transform.parent.parent.name=="LobbyScreen(Clone)")
		{
			transform.parent.parent.GetComponent<LobbyScreenCtrl>().CloseOpenedPanel();
		}
	}
}
