/*
 * One selectable dealer in the dealer panel. UpdateDealerInfo stores the id, loads the Dealer/<id>
 * texture, scales it to 256 and nudges dealers 1 and 3 left; it also shows the cost formatted as
 * chips. OnClick takes the id from the object name and does nothing if that dealer is already at
 * the table. Otherwise it logs the choice, asks GameManager to change the dealer and removes the
 * panel.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class SingleDealerCtrl : MonoBehaviour {

	[SerializeField]	private	string	dealer_id;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick () {
		// The id comes from the object name, not from dealer_id, so the name must stay "Dealer"
		// plus the id.
		string	lSelctedDealer		=	name.Replace("Dealer",string.Empty);
		Debug.Log("Clickd on dealer "+lSelctedDealer+" already on table "+GameManager.Instance.table.dealerId);

		if(GameManager.Instance.table.dealerId.Equals(lSelctedDealer)){
			return;
		}

		//GoogleAnalytics
		GameManager.Instance.GoogleAnalytics.LogEvent("DealerChangePanel", "DealerChangeActions", lSelctedDealer+" Selected", 0);


		//GameAnalytics
		GameAnalytics.NewDesignEvent("DealerChangePanel:"+lSelctedDealer+" Selected");

		GameManager.Instance.ChangeDealer(lSelctedDealer);

		transform.parent.parent.parent.GetComponent<GameplayManager>().RemoveDealerPanel();
	}

	public void UpdateDealerInfo (string id, string cost) {
		dealer_id = id;

		transform.FindChild("DealerTexture").GetComponent<UITexture>().mainTexture	=	Resources.Load("Dealer/"+dealer_id)	as	Texture;
		// The two-argument Vector3 leaves the z scale at 0.
		transform.FindChild("DealerTexture").transform.localScale 		= 	new Vector3(256,256);

		// Ids other than 1 to 5 keep the prefab's own position.
		if(dealer_id.Equals("1")){
			transform.FindChild("DealerTexture").transform.localPosition 	= 	new Vector3(-25,0,0);
		}else if(dealer_id.Equals("2")){
			transform.FindChild("DealerTexture").transform.localPosition 	= 	new Vector3(0,0,0);
		}else if(dealer_id.Equals("3")){
			transform.FindChild("DealerTexture").transform.localPosition 	= 	new Vector3(-5,0,0);
		}else if(dealer_id.Equals("4")){
			transform.FindChild("DealerTexture").transform.localPosition 	= 	new Vector3(0,0,0);
		}else if(dealer_id.Equals("5")){
			transform.FindChild("DealerTexture").transform.localPosition 	= 	new Vector3(0,0,0);
		}
		// cost must parse as an int; a non-numeric or out-of-range string makes int.Parse throw.
		transform.FindChild("CostLabel").GetComponent<UILabel>().text 	= 	GameManager.Instance.GetFormatedChips(int.Parse(cost));
	}

}
