/*
 * Moves a crown sprite from one seat's position to another with a tween, then hides it and tells
 * each seat's player whether to show the crown. PlayCrownAnim maps seat names to fixed local
 * positions, places the crown at the source seat and configures the TweenPosition. OnAnimComplete
 * looks up the sibling Table's seat list and compares each player's tpId with the game-over crown
 * holder.
 */
using UnityEngine;

public class CrownAnimCtrl : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	public void PlayCrownAnim (string seatFrom, string seatTo)
	{
		
		// Any seat name other than Player1 to Player5 leaves its coordinates at zero, so the crown
		// starts or ends at the parent's origin.
		float seatFromPosnX = 0.0f;
		float seatFromPosnY = 0.0f;
		float seatToPosnX = 0.0f;
		float seatToPosnY = 0.0f;
			
		if (seatFrom == "Player1") {
			seatFromPosnX = 196.0f;
			seatFromPosnY = 250.0f;
		} else if (seatFrom == "Player2") {
			seatFromPosnX = 425.0f;
			seatFromPosnY = 25.0f;
		} else if (seatFrom == "Player3") {
			seatFromPosnX = -90.0f;
			seatFromPosnY = -100.0f;
		} else if (seatFrom == "Player4") {
			seatFromPosnX = -576.0f;
			seatFromPosnY = 25.0f;
		} else if (seatFrom == "Player5") {
			seatFromPosnX = -354.0f;
			seatFromPosnY = 250.0f;
		}
			
		if (seatTo == "Player1") {
			seatToPosnX = 196.0f;
			seatToPosnY = 250.0f;
		} else if (seatTo == "Player2") {
			seatToPosnX = 425.0f;
			seatToPosnY = 25.0f;
		} else if (seatTo == "Player3") {
			seatToPosnX = -90.0f;
			seatToPosnY = -100.0f;
		} else if (seatTo == "Player4") {
			seatToPosnX = -576.0f;
			seatToPosnY = 25.0f;
		} else if (seatTo == "Player5") {
			seatToPosnX = -354.0f;
			seatToPosnY = 250.0f;
		}
			
		// Reset the tween before repositioning so a replay starts from the beginning rather than
		// where a previous run stopped.
		transform.GetComponent<TweenPosition> ().Reset ();
		transform.localPosition = new Vector3 (seatFromPosnX, seatFromPosnY, 0.0f);
		
		// Player3's target gets a 1.2 times larger scale (84 by 58.8 against 70 by 49), keeping
		// the same 0.7 height ratio.
		if (seatTo.Equals ("Player3")) {
			transform.localScale = new Vector3 (84.0f, 58.8f, 0.0f);
		} else {
			transform.localScale = new Vector3 (70.0f, 49.0f, 0.0f);
		}
		
		transform.GetComponent<TweenPosition> ().delay = 0.1f;
		transform.GetComponent<TweenPosition> ().duration = 0.6f;
		transform.GetComponent<TweenPosition> ().method = UITweener.Method.EaseInOut;
		transform.GetComponent<TweenPosition> ().from = new Vector3 (seatFromPosnX, seatFromPosnY, 0.0f);
		transform.GetComponent<TweenPosition> ().to = new Vector3 (seatToPosnX, seatToPosnY, 0.0f);
		transform.GetComponent<TweenPosition> ().enabled = true;
	
	}
	
	void OnAnimComplete ()
	{
		Debug.Log ("**** Crown OnAnimComplete " + transform.parent);
		gameObject.SetActive (false);
		
		for (int i = 0; i < transform.parent.FindChild ("Table").GetComponent<GameTableCtrl>().seatList.Count; i++) {
			if (transform.parent.FindChild ("Table").GetComponent<GameTableCtrl>().seatList [i].GetComponent<PlayerCtrl> ().PlayerData.tpId.Equals (GameManager.Instance.table.gameOverData.current_crown)) {
				transform.parent.FindChild ("Table").GetComponent<GameTableCtrl>().seatList [i].GetComponent<PlayerCtrl> ().ShowCrownAfterAnimDelay (true);
			} else {
				transform.parent.FindChild ("Table").GetComponent<GameTableCtrl>().seatList [i].GetComponent<PlayerCtrl> ().ShowCrownAfterAnimDelay (false);
			}
		}
	}
}
