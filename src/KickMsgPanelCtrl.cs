using UnityEngine;

/// <summary>
/// The notice that the player was taken off a table, on the lobby. The panel and its OkBtn share
/// this script, as the invitation panel does: OkBtn closes the panel through the lobby, which
/// springs it down and calls OnCloseAnimCompletion on the panel.
/// </summary>
public class KickMsgPanelCtrl : MonoBehaviour {

	void OnClick () {
		if(name == "OkBtn") {
			transform.parent.parent.GetComponent<LobbyScreenCtrl>().CloseOpenedPanel();
		}
	}

	void OnCloseAnimCompletion () {
		Destroy(gameObject);
	}
}
