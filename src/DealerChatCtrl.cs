/*
 * Shows a dealer chat bubble, either with a countdown or as a plain message, then slides it away.
 * ShowMsgWithTimer puts the remaining seconds in place of %SEC, and FixedUpdate counts down,
 * rewriting the label each second. ShowMsg can schedule removal after three seconds. RemoveMe
 * springs the bubble upward and destroys it when the spring finishes.
 */
using UnityEngine;

public class DealerChatCtrl : MonoBehaviour {

	bool	IsTimerRunning;

	int		counter;
	int		TimerVal		=	10;
	string	msg				=	string.Empty;

	// Use this for initialization
	void Start () {
	
	}

	public void ShowMsgWithTimer (string msg, int timerVal) {
		this.msg = msg;
		TimerVal = timerVal;
		IsTimerRunning = true;

		// The token is replaced before ToUpper, because uppercasing first would not change the
		// already-capital %SEC.
		transform.FindChild("DealerChatLabel").GetComponent<UILabel>().text = this.msg.Replace("%SEC",TimerVal.ToString()).ToUpper();
	}

	void FixedUpdate () {
		if(!IsTimerRunning){	//Dont need to run the counter if timer is not running
			return;
		}

		counter++;
		// With timerVal 10, the label reads 10, then 9 after 60 steps, and so on; at 0 the bubble
		// is removed.
		if(counter >= 60){	//1 fixed Update = 1/60s; 
			TimerVal--;
			transform.FindChild("DealerChatLabel").GetComponent<UILabel>().text = msg.Replace("%SEC",TimerVal.ToString()).ToUpper();

			counter = 0;

			if(TimerVal <= 0){
				IsTimerRunning = false;

				//Remove chat panel with animation
				RemoveMe ();
			}
		}
	}

	public void ShowMsg (string msg, bool autoDelete) {
		transform.FindChild("DealerChatLabel").GetComponent<UILabel>().text = msg.ToUpper();

		if(autoDelete){
			Invoke("RemoveMe",3.0f);
		}
	}

	void RemoveMe () {
		transform.GetComponent<SpringPosition>().target = new Vector3(0,465.0f,0);
		transform.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
		transform.GetComponent<SpringPosition>().enabled = true;
	}

	void OnCloseAnimCompletion () {
		Destroy(gameObject);
	}
	
}
