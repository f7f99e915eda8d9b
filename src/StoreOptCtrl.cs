/*
 * Routes store clicks by name and by position in the hierarchy. The close button picks a close
 * method from the grandparent's name, a button under a vip_item parent buys the VIP pass, and any
 * other button defers to its parent's StoreSingleCtrl.
 */
using UnityEngine;

public class StoreOptCtrl : MonoBehaviour {
	
	void OnClick(){
		if (name == "CloseBtnTexture") {
			// Unity appends "(Clone)" to instantiated prefabs, so only spawned screens match, and
			// any other grandparent name closes nothing.
			if(transform.parent.parent.name == "VipLobby(Clone)"){
				transform.parent.parent.GetComponent<VipLobbyCtrl>().RemoveStorePanel();
			}else if(transform.parent.parent.name == "LobbyScreen(Clone)"){
				transform.parent.parent.GetComponent<LobbyScreenCtrl>().CloseOpenedPanel();
			}else if(transform.parent.parent.name == "GameplayScreen(Clone)"){
				transform.parent.parent.GetComponent<GameplayManager>().CloseOpendPanel();
			}
		}else if(transform.parent.name.IndexOf("vip_item") > -1){
			transform.parent.parent.parent.GetComponent<StorePanelCtrl>().PurchaseVipPass();
		}else {
			transform.parent.GetComponent<StoreSingleCtrl>().OnOptSelection();
		}
	}
}
