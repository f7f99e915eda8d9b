/*
 * Shows the current tournament's mode, score and a countdown, counting down its remaining seconds
 * and destroying itself when time runs out. Start reads the tournament from GameManager;
 * FixedUpdate lowers the seconds and redraws.
 */
using UnityEngine;

public class TournamentPopupCtrl : MonoBehaviour {

	private TpTournament tournament;
	private int counter;

	// Use this for initialization
	void Start () {
		tournament = GameManager.Instance.TpTournaments;
		transform.FindChild("ModeName").GetComponent<UILabel>().text = tournament.variation.ToUpper();
		transform.FindChild("ScoreVal").GetComponent<UILabel>().text = tournament.score.ToString();
		UpdateRemainingTime();
	}
	
	void UpdateRemainingTime() {
		// With a day or more the three label pairs show days, hours and minutes; 90061 s shows 01
		// DAY, 01 HOUR, 01 MIN.
		System.TimeSpan t = System.TimeSpan.FromSeconds(tournament.time_remains);
		if(t.Days > 0) {
			transform.FindChild("DayLabel").GetComponent<UILabel>().text =  string.Format("{0:D2}", t.Days);
			if(t.Days > 1)
				transform.FindChild("DayLbl").GetComponent<UILabel>().text = "DAYS";
			else
				transform.FindChild("DayLbl").GetComponent<UILabel>().text = "DAY";
			transform.FindChild("HrLabel").GetComponent<UILabel>().text =  string.Format("{0:D2}", t.Hours);
			if(t.Hours > 1)
				transform.FindChild("HrLbl").GetComponent<UILabel>().text = "HOURS";
			else
				transform.FindChild("HrLbl").GetComponent<UILabel>().text = "HOUR";
			transform.FindChild("MinLabel").GetComponent<UILabel>().text =  string.Format("{0:D2}", t.Minutes);
			if(t.Minutes > 1)
				transform.FindChild("MinLbl").GetComponent<UILabel>().text = "MINS";
			else
				transform.FindChild("MinLbl").GetComponent<UILabel>().text = "MIN";
		}
		else {
			// Under a day the same labels shift to hours, minutes and seconds; 3725 s shows 01
			// HOUR, 02 MINS, 05 SECS. Plural is used only above 1, so 0 shows singular.
			transform.FindChild("DayLabel").GetComponent<UILabel>().text =  string.Format("{0:D2}", t.Hours);
			if(t.Hours > 1)
				transform.FindChild("DayLbl").GetComponent<UILabel>().text = "HOURS";
			else
				transform.FindChild("DayLbl").GetComponent<UILabel>().text = "HOUR";
			transform.FindChild("HrLabel").GetComponent<UILabel>().text =  string.Format("{0:D2}", t.Minutes);
			if(t.Minutes > 1)
				transform.FindChild("HrLbl").GetComponent<UILabel>().text = "MINS";
			else
				transform.FindChild("HrLbl").GetComponent<UILabel>().text = "MIN";
			transform.FindChild("MinLabel").GetComponent<UILabel>().text =  string.Format("{0:D2}", t.Seconds);
			if(t.Seconds > 1)
				transform.FindChild("MinLbl").GetComponent<UILabel>().text = "SECS";
			else
				transform.FindChild("MinLbl").GetComponent<UILabel>().text = "SEC";
		}
		// Clears the tournament id on GameManager before removing the popup.
		if(tournament.time_remains <= 0) {
			GameManager.Instance.TpTournaments.id = null;
			Destroy(this.gameObject);
		}
	}

	void FixedUpdate() {
		counter++;
		// One second passes every 60 FixedUpdate calls, which matches real time only at a 1/60 s
		// fixed timestep.
		if(counter >= 60) {
			GameManager.Instance.TpTournaments.time_remains--;
			tournament.time_remains--;
			UpdateRemainingTime();
			counter = 0;
		}
	}
}
