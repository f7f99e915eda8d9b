/*
 * Handles mode panel clicks by name, joining a "VIP" or "AllIn" room before destroying the panel;
 * close just destroys it, other names do nothing.
 */
using UnityEngine;
using AssemblyCSharp;

public class VipModeCtrl : MonoBehaviour {
	// Use this for initialization
	
	void Start () {
		
	}
	void OnClick () {
		
		switch(name){
			
		case "CloseBtnTexture":
			
			Destroy(transform.parent.parent.gameObject);	
			
			break;
		case "NoLimitBtn":
			GameManager.Instance.RoomJoinReq("VIP", string.Empty);			
			Destroy(transform.parent.parent.gameObject);
		

			break;
			
			
			
		case "AllInBtn":
			GameManager.Instance.RoomJoinReq("AllIn", string.Empty);
		
			
			Destroy(transform.parent.parent.gameObject);
			

			break;
		}
		
	}
}
