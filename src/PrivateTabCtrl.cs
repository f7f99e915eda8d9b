/*
 * Makes the "CreateTableBtn" and "HistoryTableBtn" siblings act as a two-way tab switch. Clicking
 * a tab turns it on, tells the parent PrivateTableCtrl which container to show, turns the sibling
 * tab off, and swaps the on/off textures of both.
 */
using UnityEngine;

public class PrivateTabCtrl : MonoBehaviour {

	public bool isOn;

	// Use this for initialization
	void Start () {
		UpdateState();
	}


	void OnClick()
	{
		// An active tab ignores clicks, so a tab can only be turned off by clicking its sibling.
		if(isOn){return;}
		isOn = !isOn;
		transform.parent.GetComponent<PrivateTableCtrl>().OnAction(gameObject.name);
		if(gameObject.name == "CreateTableBtn")
		{
			transform.parent.FindChild("HistoryTableBtn").GetComponent<PrivateTabCtrl>().isOn = false;
			transform.parent.FindChild("HistoryTableBtn").GetComponent<PrivateTabCtrl>().UpdateState();
		}
		else if(gameObject.name == "HistoryTableBtn")
		{
			transform.parent.FindChild("CreateTableBtn").GetComponent<PrivateTabCtrl>().isOn = false;
			transform.parent.FindChild("CreateTableBtn").GetComponent<PrivateTabCtrl>().UpdateState();
		}
		UpdateState();
	}

	/// <summary>
	/// Needs "OnTexture" and "OffTexture" children and shows exactly one of them to match isOn.
	/// </summary>
	public void UpdateState()
	{
		if(isOn)
		{
			transform.FindChild("OnTexture").gameObject.SetActive(true);
			transform.FindChild("OffTexture").gameObject.SetActive(false);
		}
		else
		{
			transform.FindChild("OnTexture").gameObject.SetActive(false);
			transform.FindChild("OffTexture").gameObject.SetActive(true);
		}
	}
}
