using UnityEngine;

/// <summary>
/// The VIP lobby's bonus button: counts the wait for the next daily bonus down once a second on
/// its TimerLabel, as hours:minutes:seconds, and stops at 00:00:00.
/// </summary>
public class BonusTimerCtrl : MonoBehaviour {
	private int secondsLeft;

	public void OnDailyBonusResponse(int secondsLeft) {
		this.secondsLeft = secondsLeft;
		CancelInvoke("CountDown");
		UpdateTimerLabel();
		if(this.secondsLeft > 0) {
			InvokeRepeating("CountDown", 1f, 1f);
		}
	}

	void CountDown() {
		secondsLeft--;
		UpdateTimerLabel();
		if(secondsLeft <= 0) {
			CancelInvoke("CountDown");
		}
	}

	void UpdateTimerLabel() {
		System.TimeSpan t = System.TimeSpan.FromSeconds(Mathf.Max(secondsLeft, 0));
		transform.FindChild("TimerLabel").GetComponent<UILabel>().text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)t.TotalHours, t.Minutes, t.Seconds);
	}
}
