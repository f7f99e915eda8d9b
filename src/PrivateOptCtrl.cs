/*
 * Sends button clicks on the private-table panel to its controllers, choosing the action by the
 * clicked GameObject's name. The four variation buttons set the chosen variation and then refresh
 * its highlight. The other buttons create a table, open the store or close the panel.
 */
using UnityEngine;

public class PrivateOptCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}


	/// <summary>
	/// Renaming a button in the scene silently stops its case from matching, and a name with no
	/// case does nothing.
	/// </summary>
	void OnClick()
	{
		switch(gameObject.name)
		{
		case "ClassicBtn":
			// PrivateTableCtrl must sit exactly three parents up. SelectedVariation is set before
			// UpdateVariation so the highlight reflects the new choice.
			transform.parent.parent.parent.GetComponent<PrivateTableCtrl>().SelectedVariation = "Classic";
			transform.parent.parent.parent.GetComponent<PrivateTableCtrl>().UpdateVariation();
			break;
		
		case "JokerBtn":
			transform.parent.parent.parent.GetComponent<PrivateTableCtrl>().SelectedVariation = "Joker";
			transform.parent.parent.parent.GetComponent<PrivateTableCtrl>().UpdateVariation();
			break;
		
		case "HukamBtn":
			transform.parent.parent.parent.GetComponent<PrivateTableCtrl>().SelectedVariation = "Hukam";
			transform.parent.parent.parent.GetComponent<PrivateTableCtrl>().UpdateVariation();
			break;

		case "MuflisBtn":
			transform.parent.parent.parent.GetComponent<PrivateTableCtrl>().SelectedVariation = "Muflis";
			transform.parent.parent.parent.GetComponent<PrivateTableCtrl>().UpdateVariation();
			break;

		case "CreateBtn":
			transform.parent.parent.parent.GetComponent<PrivateTableCtrl>().OnCreateTable();
			break;

		case "BuyChipsBtn":
			transform.parent.parent.parent.GetComponent<PrivateTableCtrl>().OnBuyChips();
			break;

		case "CloseBtnTexture":
			// The close button is one level shallower, and its LobbyScreenCtrl sits two parents
			// up.
			transform.parent.parent.GetComponent<LobbyScreenCtrl>().RemovePrivateGamePanel();
			break;
		}
	}

}
