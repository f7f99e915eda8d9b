/*
 * Drives an on/off switch whose state starts from the player preference that matches this object's
 * name and flips on each click. Every state change, including the first one in Start, swaps the on
 * and off sprites, moves the notch and sends a TurnedOn or TurnedOff event to both analytics
 * services. SettingPanelCtrl reads IsOnState when it closes and saves the settings from it.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class ToggleBtnCtrl : MonoBehaviour {

	public bool IsOnState = false;

	void Start () {
		// Names not listed here leave IsOnState false.
		switch (name) {
		case "MusicToogleBtn":
			IsOnState = GameManager.Instance.player.prefrences.musicOn;
			break;

		case "VibrationToogleBtn":
			IsOnState = GameManager.Instance.player.prefrences.vibrationOn;
			break;

		case "SoundToogleBtn":
			IsOnState = GameManager.Instance.player.prefrences.soundOn;
			break;

		case "FreeChipToogleBtn":
			IsOnState = GameManager.Instance.player.prefrences.notifyFreeChips;
			break;

		case "PromosToogleBtn":
			IsOnState = GameManager.Instance.player.prefrences.notifyPromos;
			break;

		case "FriendsToogleBtn":
			IsOnState = GameManager.Instance.player.prefrences.notifyFriends;
			break;

		case "InviteToogleBtn":
			IsOnState = GameManager.Instance.player.prefrences.notifyInvite;
			break;
		}
		// Because this runs in Start, opening the panel logs one event per toggle for its current
		// state.
		UpdateOnStateChange ();
	}

	void OnClick(){
		IsOnState = !IsOnState;
		UpdateOnStateChange ();
		// Only music and sound take effect at once. Music starts or stops the grandparent's
		// AudioSource, and sound writes its preference immediately, while the rest wait for the
		// panel's save on close.
		if (name == "MusicToogleBtn") {
			if (IsOnState) {
				transform.parent.parent.GetComponent<AudioSource>().Play();
			}
			else {
				transform.parent.parent.GetComponent<AudioSource>().Stop();
			}
		} else if (name == "SoundToogleBtn") {
	        GameManager.Instance.player.prefrences.soundOn = IsOnState;
		}
	}

	void UpdateOnStateChange(){
		if (IsOnState) {
			transform.FindChild("OnSprite").gameObject.SetActive(true);
			transform.FindChild("OffSprite").gameObject.SetActive(false);
			// The notch sits at x 65 when on and at x -75 when off, on the same y.
			transform.FindChild("NotchSprite").localPosition = new Vector3(65, -4, 0);

			GameManager.Instance.GoogleAnalytics.LogEvent ("SettingsPanel", "SettingActions", name+" TurnedOn", 0);
			GameAnalytics.NewDesignEvent ("SettingsPanel:SettingActions:"+name+" TurnedOn");
		} else {
			transform.FindChild("OnSprite").gameObject.SetActive(false);
			transform.FindChild("OffSprite").gameObject.SetActive(true);
			transform.FindChild("NotchSprite").localPosition = new Vector3(-75, -4, 0);
			GameManager.Instance.GoogleAnalytics.LogEvent ("SettingsPanel", "SettingActions", name+" TurnedOff", 0);
			GameAnalytics.NewDesignEvent ("SettingsPanel:SettingActions:"+name+" TurnedOff");
		}
	}
}
