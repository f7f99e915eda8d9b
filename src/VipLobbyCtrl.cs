/*
 * Manages the VIP lobby's pop-up panels, which are instantiated as children from their prefabs,
 * with the latest instance of each kept in a field. Start points both side anchors at the scene
 * object named "Camera". The store panel slides in and out through its SpringPosition component.
 * Showing it places it at y -830 and enables the spring. Removing it retargets the spring to y
 * -850, registers "OnCloseAnimCompletion" for when the spring finishes, and plays a close sound if
 * sound is on.
 */
using UnityEngine;
using AssemblyCSharp;

public class VipLobbyCtrl : MonoBehaviour {
	public GameObject BootSelectionPanelPrefab;
	GameObject BootSelectionPanel;

	public GameObject StorePanelPrefab;
	GameObject StorePanel;

	public GameObject InGameNewsPanelPrefab;
	GameObject InGameNewsPanel;

	// Use this for initialization
	void Start () {
		// The camera is found by name separately for each anchor, so a scene without an object
		// called "Camera" fails here.
		GetComponent<VipLobbyCtrl> ().transform.FindChild ("LeftAnchor").GetComponent<UIAnchor> ().uiCamera = GameObject.Find ("Camera").GetComponent<Camera>();
		GetComponent<VipLobbyCtrl> ().transform.FindChild ("RightAnchor").GetComponent<UIAnchor> ().uiCamera = GameObject.Find ("Camera").GetComponent<Camera>();
	}

	public void ShowBootSelectionPanel(){
		// Each call adds a new child, and the field keeps only the most recent one.
		BootSelectionPanel = NGUITools.AddChild (gameObject, BootSelectionPanelPrefab);
		BootSelectionPanel.transform.localPosition = new Vector3(0,0,-150);
		BootSelectionPanel.name = "BootSelectionPanel";
	}

	void RemoveBootSelectionPanel(){
		// Unity's overloaded null check also treats an already destroyed panel as null, so calling
		// this twice does nothing the second time.
		if (BootSelectionPanel != null) {
			Destroy(BootSelectionPanel);
		}
	}

	public void ShowInGameNewsPanel(){
		InGameNewsPanel = NGUITools.AddChild (gameObject, InGameNewsPanelPrefab);
		InGameNewsPanel.transform.localPosition = new Vector3(0,0,-150);
		InGameNewsPanel.name = "InGameVipNewsPanel";
	}

	public void ShowStorePanel(){
		StorePanel = NGUITools.AddChild (gameObject, StorePanelPrefab);
		StorePanel.name = "Store";
		StorePanel.transform.localPosition = new Vector3 (0, -830, -150);
		StorePanel.GetComponent<SpringPosition> ().enabled = true;
	}

	public void RemoveStorePanel(){
		if (StorePanel != null) {
			// The close button is hidden before the slide-out starts.
			StorePanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
			StorePanel.gameObject.GetComponent<SpringPosition>().target = new Vector3(0f,-850f,0f); 	
			// This names the method run once the spring reaches -850.
			StorePanel.gameObject.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
			StorePanel.gameObject.GetComponent<SpringPosition>().enabled = true;
			if(GameManager.Instance.player.prefrences.soundOn)
			{
				StorePanel.transform.GetComponent<AudioSource>().clip =GameManager.Instance.DrawerCloseSound;
				StorePanel.transform.GetComponent<AudioSource>().Play();
			}
		}
	}
}
