/*
 * Turn timer ring on a player seat. Starting resets the fill from the PlayerCtrl's TimerVal and
 * runs a coroutine that drains it to zero over the turn time. Each step copies the fill into
 * TimerValForSound.
 */
using UnityEngine;
using System.Collections;

public class TimerCtrl : MonoBehaviour {
	private UISprite timerSprite;
	private bool IsStop;

	void Start () {		
		timerSprite = this.GetComponent<UISprite>();
	}

	public void UpdateTimerAnim(bool start) {
		if(start) {
			IsStop = false;
			RestartAnimation();
			// Started by name so that StopCoroutine with the same string can stop it; skipped
			// while the sprite's object is inactive.
			if(timerSprite != null && timerSprite.gameObject.activeSelf) StartCoroutine("AnimateTimer");
		}
		else {
			IsStop = true;
			if(timerSprite != null && timerSprite.gameObject.activeSelf) StopCoroutine("AnimateTimer");
		}
	}

	void RestartAnimation() {
		if(timerSprite==null) {
			timerSprite = this.GetComponent<UISprite>();
		}
		timerSprite.color = new Color(252.0f,252.0f,88.0f);
		timerSprite.fillAmount = this.transform.parent.parent.parent.GetComponent<PlayerCtrl>().TimerVal;
		this.transform.parent.parent.parent.GetComponent<PlayerCtrl>().TimerValForSound = timerSprite.fillAmount;
	}
	IEnumerator AnimateTimer() {
		if(IsStop) yield break;
		float ratio = 0;
		float duration = GameManager.Instance.table.turn_time;
		// While the seat's side-show effect is active, the side-show turn time replaces the normal
		// one.
		if(this.transform.parent.parent.FindChild("SeenState/SideShowEffect").gameObject.activeSelf) {
			duration = GameManager.Instance.table.ssturn_time;	
		}
		float multiplier = 1/duration;
		float colorRatio = 0;
		while(ratio < 1.0f) {
			ratio += Time.deltaTime * multiplier;						
			timerSprite.fillAmount = Mathf.Lerp(this.transform.parent.parent.parent.GetComponent<PlayerCtrl>().TimerVal, 0f, ratio);
			this.transform.parent.parent.parent.GetComponent<PlayerCtrl>().TimerValForSound = timerSprite.fillAmount;
			// The color shift begins halfway and runs at twice the rate, so it ends as the fill
			// reaches zero; e.g. with a 10 s turn it runs from 5 s to 10 s.
			if(ratio >= 0.5f) {				
				colorRatio += Time.deltaTime * (multiplier*2.0f);				
				timerSprite.color = Color.Lerp(Color.white,new Color(225.0f,0.0f,0.0f),colorRatio);
			}
			if(timerSprite.fillAmount <= 0) {
				Invoke("RestartAnimation",1.0f);
			}
			yield return null;
		}
	}
}
