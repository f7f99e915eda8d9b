/*
 * Closes the lobby's opened panel through LobbyScreenCtrl two levels up when the object named
 * CloseBtnTexture is clicked; other names do nothing.
 */
using UnityEngine;

public class AchievementOptCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	void OnClick () {
		if(name=="CloseBtnTexture")
		{
			transform.parent.parent.GetComponent<LobbyScreenCtrl>().CloseOpenedPanel();
		}
	}
}
