/*
 * Handles button clicks. Watchers get an error, TipBtn logs analytics and tips the dealer, and any
 * other button opens the dealer panel.
 */
using UnityEngine;

public class OnDealerSelection : MonoBehaviour {

	// Use this for initialization

	void Start ()
	{
	
	}
	
	void OnClick()
	{

		if(GameManager.Instance.player.is_watcher)
		{
			GameManager.Instance.ShowErrorMsg("Join a seat first..",false);
			return;
		}

		// The branch depends on the GameObject's name, so renaming TipBtn sends its clicks to the
		// dealer panel.
		if(name == "TipBtn")
		{
			Debug.Log("Tip btn selection");
			GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen","TableActions",GameManager.Instance.table.dealerId+ " Tipped" ,0);
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("TableScreen:TableActions:"+GameManager.Instance.table.dealerId+ " Tipped");
			GameManager.Instance.TipDealer();
		}
		else
		{
			Debug.Log("Dealer selection");
			transform.parent.GetComponent<GameplayManager>().AddDealerPanel();
		}

	
	}

}
