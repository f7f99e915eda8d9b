/*
 * Clicking this background tells the lobby screen to close its open panel.
 */
using UnityEngine;

public class CarouselBgCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnClick()
	{
		GameObject.Find("LobbyScreen(Clone)").GetComponent<LobbyScreenCtrl>().CloseOpenedPanel();
	}
}
