/*
 * Drives the leaderboard's tab buttons and close button, each identified by its GameObject name.
 * Clicking a tab that is off turns it on, tells the parent LeaderboardCtrl to switch view, and
 * turns the sibling tab off, so a click leaves only one of GlobalBtn and FriendBtn on. The close
 * button asks the screen two levels up to close the open panel.
 */
using UnityEngine;

public class LeaderboardOptCtrl : MonoBehaviour {
	
    public bool isOn = false;
	
	void Start () {
        UpdateState();
	}

    void OnClick() {
        if (name == "CloseBtnTexture") {
            if (transform.parent.parent.name == "GameplayScreen(Clone)") {
                transform.parent.parent.GetComponent<GameplayManager>().CloseOpendPanel();
            } else {
                transform.parent.parent.GetComponent<LobbyScreenCtrl>().CloseOpenedPanel();
            }
            return;
        }

        // Clicking a tab that is already on does nothing, so the view and the analytics events are
        // not repeated.
        if (!isOn) {
            isOn = !isOn;
            transform.parent.GetComponent<LeaderboardCtrl>().OnAction(name);

            if (name == "GlobalBtn") {
                transform.parent.FindChild("FriendBtn").GetComponent<LeaderboardOptCtrl>().isOn = false;
                transform.parent.FindChild("FriendBtn").GetComponent<LeaderboardOptCtrl>().UpdateState();
            } else if (name == "FriendBtn") {
                transform.parent.FindChild("GlobalBtn").GetComponent<LeaderboardOptCtrl>().isOn = false;
                transform.parent.FindChild("GlobalBtn").GetComponent<LeaderboardOptCtrl>().UpdateState();
            }

            UpdateState();
        } 
    }

    /// <summary>
    /// Shows OnTexture or OffTexture to match isOn. The close button has neither child, so it
    /// returns early.
    /// </summary>
    public void UpdateState() {
        if (name == "CloseBtnTexture")
            return;

        if (isOn) { 
            transform.FindChild("OnTexture").gameObject.SetActive(true);
            transform.FindChild("OffTexture").gameObject.SetActive(false);
        } else {
            transform.FindChild("OnTexture").gameObject.SetActive(false);
            transform.FindChild("OffTexture").gameObject.SetActive(true);
        }
    }
}
