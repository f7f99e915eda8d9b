/*
 * Handles a back menu on the game table. The cloned menu panel hides its switch-table button on
 * private tables and slides itself away after six seconds, while its buttons log analytics and
 * pass an action string to the GameplayManager two levels up.
 */
using UnityEngine;

public class GameBackMenuCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// The name check limits this setup to the instantiated panel, so button children sharing
		// this script skip it.
		if (transform.name == "GameBackMenu(Clone)") {
			if(GameManager.Instance.table.is_private_table){
				transform.FindChild("SwitchTableBtn").gameObject.SetActive(false);
			}else{
				transform.FindChild("SwitchTableBtn").gameObject.SetActive(true);
			}
			Invoke ("RemoveMe", 6.0f);
		}
	}

	void OnClick(){
		Debug.Log ("GameBackMenuCtrl::OnClick " + name);
		switch (name) {
			case "StandUpBtn":
				GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "StandUp", 0);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("TableScreen:TableActions:StandUp");
				transform.parent.parent.GetComponent<GameplayManager>().BackMenuAction("stand_up");
				break;
			case "ExitTableBtn":
				GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "ExitTable", 0);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("TableScreen:TableActions:ExitTable");
				transform.parent.parent.GetComponent<GameplayManager>().BackMenuAction("exit_table");
				break;
			case "SwitchTableBtn":
				GameManager.Instance.player.join_via_watcher = false;
				GameManager.Instance.SwitchReque = true;
				GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "TableSwitch", 0);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("TableScreen:TableActions:TableSwitch");
				transform.parent.parent.GetComponent<GameplayManager>().BackMenuAction("switch_table");
				break;
		}
	}
	
	public void RemoveMe () {
		// Springs the panel to y 465, then destroys it through OnCloseAnimCompletion once the
		// spring finishes.
		transform.GetComponent<SpringPosition>().target = new Vector3(0.0f, 465.0f, 0.0f);
		transform.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
		transform.GetComponent<SpringPosition>().enabled = true;
	}

	void OnCloseAnimCompletion () {
		Destroy(gameObject);
	}

}
