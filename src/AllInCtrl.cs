/*
 * Drives the all-in prompt on the table screen. Start turns on the panel's sound only for the
 * object named AllInPanel(Clone), and only when the player's sound preference is on. UpdateMsg
 * shows the message in upper case and activates both buttons. Accept calls GameManager.AllIn and
 * cancel calls Pack, and each then asks GameplayManager two levels up to remove the panel;
 * OnCloseAnimCompletion destroys the object when invoked.
 */
using UnityEngine;

public class AllInCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {

		if(name=="AllInPanel(Clone)" && GameManager.Instance.player.prefrences.soundOn)
		{
			transform.GetComponent<AudioSource>().enabled=true;
		}
	
	}
	
	public void UpdateMsg(string txt){
		
		transform.FindChild("SideShowLabel").GetComponent<UILabel>().text =txt.ToUpper();
		transform.FindChild("AcceptBtn").gameObject.SetActive(true);
		transform.FindChild("CancelBtn").gameObject.SetActive(true);
	}
	
	
	void OnClick () {
		
		Debug.Log("OnClick "+name);
		if(name=="AcceptBtn")
		{

			GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "AllInAcceptButtonClicked", 0);
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("TableScreen:TableActions:AllInAcceptButtonClicked");
			GameManager.Instance.AllIn();
			transform.parent.parent.GetComponent<GameplayManager>().RemoveAllInPanel();
		}
		else if(name=="CancelBtn")
		{
			GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "AllInDeniedButtonClicked", 0);
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("TableScreen:TableActions:AllInDeniedButtonClicked");

			GameManager.Instance.Pack();
			transform.parent.parent.GetComponent<GameplayManager>().RemoveAllInPanel();
		}
	}

	void OnCloseAnimCompletion()
	{
		Destroy(gameObject);
	}

}
