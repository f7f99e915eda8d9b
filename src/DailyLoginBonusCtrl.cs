/*
 * Plays the daily login bonus when the parent LobbyScreenCtrl has a positive ClaimValue. It shows
 * the value and credits the chips after two seconds, and Update spawns a burst of spin prefabs.
 * After the burst the chip sprite hides, and 1.2 seconds later the glow is swapped back. A
 * SpringPosition then slides the panel down, and its finish callback destroys it.
 */
using UnityEngine;

public class DailyLoginBonusCtrl : MonoBehaviour {

	public GameObject SpinPrefab;


	int TotalCoin;

	int counter;

	bool ShowAnim;

	// Use this for initialization
	void Start () {
		if(transform.parent.GetComponent<LobbyScreenCtrl>().ClaimValue > 0){
			transform.FindChild("BonusLabel").GetComponent<UILabel>().text = transform.parent.GetComponent<LobbyScreenCtrl>().ClaimValue.ToString();
			ShowAnim = true;
			Invoke("ShowClaimAnim",2.0f);
		}
	}

	void ShowClaimAnim () {
		transform.parent.GetComponent<LobbyScreenCtrl>().IncrementChips(transform.parent.GetComponent<LobbyScreenCtrl>().ClaimValue);
	}


	void Update () {
		if(ShowAnim && TotalCoin <= 30){
			counter++;

			// counter runs 1, 2, 3, 4; on the fourth frame it resets and one spin spawns, so the
			// eleven spins take about 44 frames.
			if(counter > 3){
				counter = 0;
				TotalCoin++;
				PlaySpinAnimation();
			}

			// Clearing ShowAnim and TotalCoin here stops any further spawning from Update.
			if(TotalCoin > 10){
				ShowAnim = false;
				TotalCoin = 0;
				transform.FindChild("ChipSprite").gameObject.SetActive(false);
				Invoke("ResetParticalAnim",1.2f);
			}
		}
	}

	void ResetParticalAnim(){
		transform.parent.FindChild("ChipGlowEffect").gameObject.SetActive(false);
		transform.parent.FindChild("ChipsIconSprite").gameObject.SetActive(true);

		// The panel springs to y -405, and callWhenFinished names OnCloseAnimCompletion, which
		// destroys it.
		transform.GetComponent<SpringPosition>().target = new Vector3(0,-405.0f,0);
		transform.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
		transform.GetComponent<SpringPosition>().enabled = true;
	}

	void PlaySpinAnimation () {
		GameObject animObj = NGUITools.AddChild(gameObject, SpinPrefab);
		animObj.transform.localPosition = new Vector3(-200,-210,0);
	}

	public void OnPlaySpinAnimCompleted () {
		// The activeSelf check means only the first completed spin swaps the icon for the glow;
		// later calls find the glow already on.
		if(!transform.parent.FindChild("ChipGlowEffect").gameObject.activeSelf){
			transform.parent.FindChild("ChipGlowEffect").gameObject.SetActive(true);
			transform.parent.FindChild("ChipsIconSprite").gameObject.SetActive(false);
		}
	}

	void OnCloseAnimCompletion () {
		Destroy(gameObject);
	}

}
