/*
 * Info panel for the current table. On Start it fills the table-info labels from
 * GameManager.Instance.table, loads a mode image named after the table's variation and upper-cases
 * the how-to-play text. OnAction is called by the InfoActionCtrl tab buttons. It hides all three
 * content containers, shows the one matching the button name and logs the choice.
 * OnCloseAnimCompletion destroys the panel and reports the table screen as current.
 */
using UnityEngine;

public class InfoPanelCtrl : MonoBehaviour {
		
	void Start () {
		// The texture is loaded from Resources at InfoMode/ plus the variation; if no asset has
		// that name, Load returns null and mainTexture is set to null.
		this.transform.FindChild("TableInfoCont/ModeTypeTexture").GetComponent<UITexture>().mainTexture= Resources.Load("InfoMode/"+GameManager.Instance.table.variation) as Texture;
		this.transform.FindChild("TableInfoCont/BootValLabel").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(GameManager.Instance.table.bootAmount);
		this.transform.FindChild("TableInfoCont/BlindValLabel").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(GameManager.Instance.table.blindLimit);
		// A limit of zero or below is shown as NO LIMIT; e.g. chaalLimit 0 gives NO LIMIT, while
		// 500 is shown through GetFormatedChips.
		if(GameManager.Instance.table.chaalLimit <= 0) {			
			this.transform.FindChild("TableInfoCont/ChaalValLabel").GetComponent<UILabel>().text = "NO LIMIT";
		}
		else {
			this.transform.FindChild("TableInfoCont/ChaalValLabel").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(GameManager.Instance.table.chaalLimit);
		}
		// The pot limit follows the same rule as the chaal limit.
		if(GameManager.Instance.table.potLimit <= 0) {
			this.transform.FindChild("TableInfoCont/PotValLabel").GetComponent<UILabel>().text = "NO LIMIT";
		}
		else {
			this.transform.FindChild("TableInfoCont/PotValLabel").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(GameManager.Instance.table.potLimit);
		}
		this.transform.FindChild("TableIdForTesting").GetComponent<UILabel>().text="TABLE ID "+GameManager.Instance.table.id;
		this.transform.FindChild("HowToPlayCont/HandRankingPanel/HowToPlayDetail").GetComponent<UILabel>().text=this.transform.FindChild("HowToPlayCont/HandRankingPanel/HowToPlayDetail").GetComponent<UILabel>().text.ToUpper();
		if(GameManager.Instance.player.prefrences.soundOn) {
			this.transform.GetComponent<AudioSource>().enabled = true;
		}
		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("GameInfoPanel"));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Panel:GameInfoPanel");
	}
	
	public void OnAction(string actionName) {
		// All three containers are hidden first so only one is visible afterwards; an unknown
		// action name leaves all three hidden.
		this.transform.FindChild("TableInfoCont").gameObject.SetActive(false);
		this.transform.FindChild("HandRankingCont").gameObject.SetActive(false);
		this.transform.FindChild("HowToPlayCont").gameObject.SetActive(false);
		switch(actionName) {
			case "TableInfoBtn":
				this.transform.FindChild("TableInfoCont").gameObject.SetActive(true);
				GameManager.Instance.GoogleAnalytics.LogEvent("InfoPanel", "InfoActions", "TableInfoOpened", 0);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("GameInfoPanel:InfoActions:TableInfoOpened");
			break;
			case "HandRankingBtn":
				this.transform.FindChild("HandRankingCont").gameObject.SetActive(true);
				GameManager.Instance.GoogleAnalytics.LogEvent("InfoPanel", "InfoActions", "HandRankOpened", 0);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("GameInfoPanel:InfoActions:HandRankOpened");
			break;
			case "HowToPlayBtn":
				this.transform.FindChild("HowToPlayCont").gameObject.SetActive(true);
				GameManager.Instance.GoogleAnalytics.LogEvent("InfoPanel", "InfoActions", "GameRulesOpened", 0);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("GameInfoPanel:InfoActions:GameRulesOpened");
			break;
		}
	}
	void OnCloseAnimCompletion() {
		Destroy(this.gameObject);
		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("TableScreen"));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Screen:TableScreen");
	}
	}
