/*
 * Builds the dealer change panel. On Start it places the close button at half the screen width and
 * adds one entry per dealer in GameManager's list. It also enables its audio when sound is on and
 * logs the screen to Google Analytics and GameAnalytics. OnCloseAnimCompletion destroys the panel
 * and logs the table screen.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class DealerPanelCtrl : MonoBehaviour {

	public GameObject SingleDealerPrefab;

	void Start () {
		Debug.Log("** current width "+Screen.width+" & "+Screen.height);
		transform.FindChild("CloseBtnTexture").transform.localPosition = new Vector3(Screen.width*0.5f,0,0);

		AddDealers ();

		if(GameManager.Instance.player.prefrences.soundOn){
			transform.GetComponent<AudioSource>().enabled = true;
		}


		//GoogleAnalytics
		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("DealerChangePanel"));


		//GameAnalytics
		GameAnalytics.NewDesignEvent("Panel:DealerChangePanel");

	}

	void AddDealers () {
		// xPos starts at -528 and steps 224 to the right per dealer, so the third dealer sits at
		// -80.
		float	xPos	=	-1320.0f*0.4f;
		float	yPos	=	0.0f;

		for(int i=0; i < GameManager.Instance.TpDealersList.Count; i++){
			GameObject go = NGUITools.AddChild(transform.FindChild("DealerScrollPanel").gameObject, SingleDealerPrefab);
			go.transform.localPosition = new Vector3(xPos, yPos, -7);
			// The Dealer-plus-id name matters, because SingleDealerCtrl.OnClick gets the id back
			// by stripping "Dealer" from it.
			go.name = "Dealer" + GameManager.Instance.TpDealersList[i].id;
			go.GetComponent<SingleDealerCtrl>().UpdateDealerInfo(GameManager.Instance.TpDealersList[i].id, GameManager.Instance.TpDealersList[i].cost);

			xPos	+=	224.0f;
		}
	}
	
	void OnCloseAnimCompletion () {
		Destroy(gameObject);

		//GoogleAnalytics
		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("TableScreen"));


		//GameAnalytics
		GameAnalytics.NewDesignEvent("Screen:TableScreen");
	}

}
