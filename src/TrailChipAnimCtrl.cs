/*
 * Chip trail animation played from a player seat. On Start it picks start and end local positions
 * from the seat name (Player1 to Player5) and the ForTip and ForWin flags. Every 1.5 s it resets
 * five TrailChip children to its origin, and Update releases them toward the end point. When
 * RepeatAnim runs out the object destroys itself. OnTrailChipanimCompleted triggers follow-up
 * effects on the GameplayManager.
 */
using UnityEngine;

public class TrailChipAnimCtrl : MonoBehaviour {
	/// <summary>
	/// Chips 1 to 5 are released one at a time from Update.
	/// </summary>
	private int CurrentChipCounter = 1;
	private int Counter;
	private bool IsAnimStart;
	
	/// <summary>
	/// Number of runs; each 1.5 s tick decrements it first, so the default 1 plays once at 0 s and
	/// the tick at 1.5 s takes it to -1 and destroys the object.
	/// </summary>
	public int RepeatAnim=1;
	
	private float StartX;
	private float StartY;
	private float EndX;
	private float EndY;
	
	public bool ForTip;
	public bool ForWin;
	
	void Start () {		
		UpdatePostion();
	}
	
	void OnTrailChipanimCompleted() {
		// A bet trail, neither tip nor win, plays the pot chips animation and the boot sound. A
		// win trail plays the gold chip animation only when the local player is the winner. A tip
		// trail triggers nothing here.
		if(!ForTip && !ForWin) {
			this.transform.parent.parent.parent.parent.parent.GetComponent<GameplayManager>().PlayPotChipsAnim();
			this.transform.parent.parent.parent.parent.parent.GetComponent<GameplayManager>().PlaySound("boot");
		}
		else if(ForWin && GameManager.Instance.player.tpId.Equals(GameManager.Instance.table.gameOverData.winner_id)) {
			this.transform.parent.parent.parent.parent.parent.GetComponent<GameplayManager>().PlayGoldChipAnim();
		}
	}
	
	void UpdatePostion() {
		if(this.transform.parent.parent.parent.name == "Player1") {
			// Win trails start at a seat-specific point; the others start at a shared offset,
			// which is shifted slightly for Player3.
			if(ForWin) {
				StartX = -405.0f;
				StartY = -182.0f;
			}
			else {
				StartX = -82.0f;
				StartY = -133.0f;
			}
			
			// ForTip is checked before ForWin, so with both set the tip end point is used while
			// the start still follows ForWin.
			if(ForTip) {
				EndX = -187.0f;
				EndY = 35.0f;
			}
			else if(ForWin) {
				EndX = 323.0f;
				EndY = 47.0f;
			}
			else {
				EndX = -324.0f;
				EndY = -46.0f;
			}
		}		
		else if(this.transform.parent.parent.parent.name == "Player2") {
			if(ForWin) {
				StartX = -636.0f;
				StartY = 44.0f;
			}
			else {
				StartX = -82.0f;
				StartY = -133.0f;
			}
			
			if(ForTip) {
				EndX = -417.0f;
				EndY = 260.0f;
			}
			else if(ForWin) {
				EndX = 555.0f;
				EndY = -178.0f;
			}
			else {
				EndX = -554.0f;
				EndY = 178.0f;
			}
		}
		else if(this.transform.parent.parent.parent.name == "Player3") {
			if(ForWin) {
				StartX = -112.0f;
				StartY = 180.0f;
			}
			else {
				StartX = -80.0f;
				StartY = -132.0f;
			}
			
			if(ForTip) {
				EndX = 80.0f;
				EndY = 355.0f;
			}
			else if(ForWin) {
				EndX = 31.0f;
				EndY = -315.0f;
			}
			else {
				EndX = -32.0f;
				EndY = 286.0f;
			}
		}
		else if(this.transform.parent.parent.parent.name == "Player4") {
			if(ForWin) {
				StartX = 365.0f;
				StartY = 44.0f;
			}
			else {
				StartX = -82.0f;
				StartY = -133.0f;
			}
			
			if(ForTip) {
				EndX = 582.0f;
				EndY = 260.0f;
			}
			else if(ForWin) {
				EndX = -450.0f;
				EndY = -178.0f;
			}
			else {
				EndX = 447.0f;
				EndY = 178.0f;
			}
		}
		else if(this.transform.parent.parent.parent.name == "Player5") {
			if(ForWin) {
				StartX = 145.0f;
				StartY = -182.0f;
			}
			else {
				StartX = -82.0f;
				StartY = -133.0f;
			}
			
			if(ForTip) {
				EndX = 362.0f;
				EndY = 35.0f;
			}
			else if(ForWin) {
				EndX = -228.0f;
				EndY = 49.0f;
			}
			else {
				EndX = 226.0f;
				EndY = -48.0f;
			}
		}					
		// A seat name outside Player1 to Player5 leaves all coordinates at zero, but the repeating
		// call still starts.
		InvokeRepeating("PlayChipTrailAnimation",0.0f,1.5f);
	}
	
	void PlayChipTrailAnimation() {
		RepeatAnim--;
		if(RepeatAnim >= 0) {
			this.transform.localPosition = new Vector3(StartX,StartY,0.0f);
			for(int i=1;i<=5;i++) {
				this.transform.FindChild("TrailChip" + i.ToString()).transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
				this.transform.FindChild("TrailChip" + i.ToString()).transform.localScale = new Vector3(70.0f,70.0f,1.0f);
				// Each chip's tween is disabled and rewound before its endpoints are set, so every
				// run starts from the same state.
				this.transform.FindChild("TrailChip" + i.ToString()).GetComponent<TweenPosition>().enabled = false;
				this.transform.FindChild("TrailChip" + i.ToString()).GetComponent<TweenPosition>().Reset();
				this.transform.FindChild("TrailChip" + i.ToString()).GetComponent<TweenPosition>().from = new Vector3(0.0f,0.0f,0.0f);
				this.transform.FindChild("TrailChip" + i.ToString()).GetComponent<TweenPosition>().to = new Vector3(EndX,EndY,0.0f);
			}
			IsAnimStart = true;
			CurrentChipCounter=1;
			Counter=0;
		}
		else {
			CancelInvoke("PlayChipTrailAnimation");
			Destroy(this.gameObject);
		}
	}
	void Update () {
		if(CurrentChipCounter > 5 || !IsAnimStart) return;
		Counter++;
		// Counter reaches 2 on every second frame, so chips 1 to 5 start on frames 2, 4, 6, 8 and
		// 10 after a run begins.
		if(Counter > 1) {
			this.transform.FindChild("TrailChip" + CurrentChipCounter.ToString()).GetComponent<Spin>().enabled = true;
			this.transform.FindChild("TrailChip" + CurrentChipCounter.ToString()).GetComponent<TweenPosition>().enabled = true;
			this.transform.FindChild("TrailChip" + CurrentChipCounter.ToString()).GetComponent<TweenScale>().enabled = true;
			
			Counter = 0;
			CurrentChipCounter++;
		}
	}
}
