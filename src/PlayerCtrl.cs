/*
 * Drives one seat's display at a card table. It holds the seated Player record in PlayerData and
 * turns game events into changes to child objects found by path under this seat, and to the shared
 * GameControl buttons under its grandparent. Seating goes through AssignSeatToPlayer, which fills
 * names, pictures and particle sizes and then calls ToggleState. The two deassign methods undo
 * this and set PlayerData to null, which the guarded methods treat as an empty seat. Turn,
 * side-show and round events call UpdateState first, which maps the player's state and isSeen flag
 * to the private currentState key their switch statements branch on. Pictures come from bundled
 * resources or from coroutine downloads that re-enter UpdateProfilePic, and win animations are
 * added and removed through delayed Invoke calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;

public class PlayerCtrl : MonoBehaviour
{
	/// <summary>
	/// Record of the player in this seat; null marks an empty seat. UpdateState, ToggleState,
	/// OnNewRoundStart and both deassign methods read it without a null check, so they must only
	/// run while a player is assigned.
	/// </summary>
	public Player PlayerData;
	/// <summary>
	/// Prefab spawned by AddSpinChip; when it is left unassigned, AddSpinChip does nothing.
	/// </summary>
	public GameObject MovingAnimPrefab;

	/// <summary>
	/// Counts AddSpinChip spawns and wraps back to 0 once it reaches 5.
	/// </summary>
	public int MovingAnimCounter;

	/// <summary>
	/// Key chosen by UpdateState: one of "blind", "seen", "pack", "TimedOut" or "Idle". The switch
	/// statements compare against these exact, case-sensitive strings, so a new key needs a
	/// matching case in each switch or it falls to the default branch.
	/// </summary>
	private string currentState = "blind";
	/// <summary>
	/// Set to 1 at turn start, to the table's ssturn_time for a blind side-show request, and to the
	/// blind timer's fill amount when a player turns seen during their own turn.
	/// </summary>
	public float TimerVal = 1f;
	public float WaitTime = 0f;
	/// <summary>
	/// Threshold checked by Update: the timer sound plays only once this is 0.5 or less.
	/// </summary>
	public float TimerValForSound = 1f;
	/// <summary>
	/// One-shot flag armed by ToogleOnTurn on the local player's turn and cleared by Update as soon
	/// as the sound plays.
	/// </summary>
	private bool PlayTimerSound = false;

	/// <summary>
	/// Button background colors captured in Start. Later code uses them to restore a button after
	/// it has been grayed out for an unavailable action.
	/// </summary>
	private Color SideShowBtnDefaultColor;
	private Color BombBtnDefaultColor;
	private Color IncreaseBtnDefaultColor;
	private Color DecreaseBtnDefaultColor;

	/// <summary>
	/// Runs once, so the captured colors are whatever the buttons show at that moment. GameControl
	/// must sit under this seat's grandparent, or FindChild returns null and the GetComponent call
	/// throws.
	/// </summary>
	void Start(){
		if (GameManager.Instance.table.variation.Equals ("Fast")) {
			// In the Fast variation the threshold already meets Update's 0.5 check, so the timer
			// sound plays on the first frame after the local turn starts. With the default of 1
			// the check fails until the value drops.
			TimerValForSound = 0.5f;
		}
		// The Joker variation swaps the first card texture of the static and back card stacks for
		// the Joker image loaded from Resources.
		if(GameManager.Instance.table.variation == "Joker"){
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard/StaticCardCont/CardTexture1").GetComponent<UITexture>().mainTexture = Resources.Load("Cards/Joker") as Texture;
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont/CardTexture1").GetComponent<UITexture>().mainTexture = Resources.Load("Cards/Joker") as Texture;
		}
		// The parent.parent path reaches the object that holds both the seats and GameControl;
		// every shared button in this class is reached the same way.
		SideShowBtnDefaultColor = transform.parent.parent.FindChild ("GameControl/SideShowBtn/Background").GetComponent<UISprite> ().color;
		BombBtnDefaultColor = transform.parent.parent.FindChild ("GameControl/BombBtn/Background").GetComponent<UISprite> ().color;
		IncreaseBtnDefaultColor = transform.parent.parent.FindChild ("GameControl/IncreaseBtn/Background").GetComponent<UISprite> ().color;
		DecreaseBtnDefaultColor = transform.parent.parent.FindChild ("GameControl/DecreaseBtn/Background").GetComponent<UISprite> ().color;
	}
	// Update data and vissual for player state
	public void DeassignSeatOnStandUp()
	{
		// Clears the seat when its player stands up. PlayerData must still be set on entry because
		// the tpId comparison below dereferences it. The win animation is removed first so no
		// WinnerText or WinAnimation child lingers on the emptied seat.
		RemoveWinAnimation();
		// Only the local player's seat owns the shared controls. Only then are the action buttons
		// put back to their blind defaults (Blind shown; Chaal, Show and SideShow hidden) and the
		// whole GameControl panel hidden.
		if(PlayerData.tpId.Equals(GameManager.Instance.player.tpId))
		{
			transform.FindChild("PlayingState/BlindState/SeeCardBtn").gameObject.SetActive(false);
			transform.parent.parent.FindChild("GameControl/ChaalBtn").gameObject.SetActive(false);
			transform.parent.parent.FindChild("GameControl/BlindBtn").gameObject.SetActive(true);
			transform.parent.parent.FindChild("GameControl/ShowBtn").gameObject.SetActive(false);
			transform.parent.parent.FindChild("GameControl/SideShowBtn").gameObject.SetActive(false);
			transform.parent.parent.FindChild("GameControl").gameObject.SetActive(false);
		}
		// Puts the winner text size and the lifetimes back to 1 so the cameraSize multiplication
		// in AssignSeatToPlayer starts from a known base next time.
		transform.FindChild ("PlayingState/ProfileDetail/WinnerText").GetComponent<ParticleSystem> ().startSize = 1f;
		transform.FindChild ("PlayingState/SeenState/SeenEffect").GetComponent<ParticleSystem> ().startLifetime = 1f;
		transform.FindChild ("PlayingState/SeenState/SideShowEffect").GetComponent<ParticleSystem> ().startLifetime = 1f;
		transform.FindChild ("PlayingState/BlindState/BlindEffect").GetComponent<ParticleSystem> ().startLifetime = 1f;
		transform.FindChild ("PlayingState/BlindState/SideShowEffect").GetComponent<ParticleSystem> ().startLifetime = 1f;

		transform.FindChild ("PlayingState/SeenState/SeenEffect/dots").GetComponent<ParticleSystem> ().startLifetime = 1f;
		transform.FindChild ("PlayingState/SeenState/SideShowEffect/dots").GetComponent<ParticleSystem> ().startLifetime = 1f;
		transform.FindChild ("PlayingState/BlindState/BlindEffect/dots").GetComponent<ParticleSystem> ().startLifetime = 1f;
		transform.FindChild ("PlayingState/BlindState/SideShowEffect/dots").GetComponent<ParticleSystem> ().startLifetime = 1f;

		// The card containers go back to the static stack and are then hidden as a group, the same
		// layout that ResetSideShowCards restores.
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont").gameObject.SetActive(false);
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont").gameObject.SetActive(false);
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/StaticCardCont").gameObject.SetActive(true);
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard").gameObject.SetActive(false);
		transform.FindChild("PlayingState/ProfileDetail/ChipsVal").GetComponent<UILabel>().text = string.Empty;


		transform.FindChild("PlayingState/SeenState/PlayerName").GetComponent<UILabel>().text = string.Empty;
		transform.FindChild("PlayingState/SeenState/SeenEffect").gameObject.SetActive(false);

		transform.FindChild("PlayingState/SeenState/StateLabel").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/SeenTxtBase").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/AllInTxtBase").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/GiftSprite").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/Crown").gameObject.SetActive(false);
		// Gift icons are turned back on while gift sprites are turned off. A newly seated player
		// therefore starts with the empty gift icon until ToggleState or OnGetGift changes it.
		transform.FindChild("PlayingState/SeenState/GiftIcon").gameObject.SetActive(true);
		transform.FindChild("PlayingState/SeenState/TimerSprite").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/SideShowEffect").gameObject.SetActive(false);

		transform.FindChild("PlayingState/BlindState/PlayerName").GetComponent<UILabel>().text = string.Empty;
		transform.FindChild("PlayingState/BlindState/BlindEffect").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState/BlindTxtBase").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState/StateLabel").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState/GiftSprite").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState/Crown").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState/GiftIcon").gameObject.SetActive(true);
		transform.FindChild("PlayingState/BlindState/TimerSprite").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState/SideShowEffect").gameObject.SetActive(false);

		transform.FindChild("PlayingState/PackState/PlayerName").GetComponent<UILabel>().text = string.Empty;
		transform.FindChild("PlayingState/PackState/GiftSprite").gameObject.SetActive(false);
		transform.FindChild("PlayingState/PackState/StateLabel").gameObject.SetActive(false);
		transform.FindChild("PlayingState/PackState/PackTxtBase").gameObject.SetActive(false);
		transform.FindChild("PlayingState/PackState/Crown").gameObject.SetActive(false);
		transform.FindChild("PlayingState/PackState/GiftIcon").gameObject.SetActive(true);

		transform.FindChild("PlayingState/SeenState").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState").gameObject.SetActive(false);
		transform.FindChild("PlayingState/PackState").gameObject.SetActive(false);

		// The empty seat's look depends on the local user. A watcher sees SitHereState, which
		// OnClick turns into a sit request; a seated user sees EmptyState.
		if(GameManager.Instance.player.is_watcher)
		{
			transform.FindChild("EmptyState").gameObject.SetActive(false);
			transform.FindChild("PlayingState").gameObject.SetActive(false);
			transform.FindChild("SitHereState").gameObject.SetActive(true);
		}
		else
		{
			transform.FindChild("EmptyState").gameObject.SetActive(true);
			transform.FindChild("PlayingState").gameObject.SetActive(false);
			transform.FindChild("SitHereState").gameObject.SetActive(false);
		}

		// Cleared last because every step above still reads PlayerData. Afterwards the null guards
		// in OnGetGift, UpdateProfilePic, both win animation methods and the picture coroutines
		// treat the seat as empty.
		PlayerData = null;
	}

	/// <summary>
	/// Stand-up handler; it only forwards to DeassignSeatOnStandUp.
	/// </summary>
	public void OnPlayerStandUp()
	{
		DeassignSeatOnStandUp ();
	}

	/// <summary>
	/// Polls once per frame. After ToogleOnTurn arms PlayTimerSound, the timer sound plays on the
	/// first frame that TimerValForSound is at or below 0.5. The flag is then cleared, so the sound
	/// plays once per arming.
	/// </summary>
	void Update(){
		if (PlayTimerSound) {
			if (TimerValForSound <= 0.5f) {
				PlayTimerSound = false;
				transform.parent.parent.GetComponent<GameplayManager> ().PlaySound ("timer");
			}
		}
	}

	// Player profile Panel Will Open From Here..
	void OnClick()
	{
		// In SitHereState a click asks to sit. The seat number is read from this object's name, so
		// "Player3" gives 3, which is passed through GetSeatIndex before it goes to SitHere. A
		// name that is not "Player" followed by digits makes Int32.Parse throw.
		if(transform.FindChild("SitHereState").gameObject.activeSelf)
		{
			int seat = System.Int32.Parse(this.name.Replace("Player",string.Empty));
			seat = transform.parent.parent.FindChild("Table").GetComponent<GameTableCtrl>().GetSeatIndex(seat);
			GameManager.Instance.SitHere(seat);
		}
		else
		{
			// An occupied seat opens that player's profile panel, except at VIP and AllIn tables
			// where only a log line is written. An empty seat opens the invite flow, which those
			// two variations refuse with an error message.
			if(PlayerData != null)
			{
				if(GameManager.Instance.table.variation=="VIP" || GameManager.Instance.table.variation=="AllIn")
				{
					Debug.Log ("Not showing palyer profile");
				}
				else
				{
					transform.parent.parent.GetComponent<GameplayManager>().AddPlayerProfilePanel(PlayerData.tpId);
				}
			}
			else
			{
				if(GameManager.Instance.table.variation=="VIP" || GameManager.Instance.table.variation=="AllIn")
				{
					GameManager.Instance.ShowErrorMsg("You cannot invite friends to a VIP table.",false);
				}
				else
				{
					GameManager.Instance.InGameInviteUrl();
					transform.parent.parent.GetComponent<GameplayManager>().ShowSultanInvitePanel();
				}
			}
		}
	}

	// Update Visual for player state
	private void UpdateState()
	{
		// Every state-driven method starts here. RemoveWinAnimation runs first, so any call that
		// refreshes the state also takes down a win animation still on the seat.
		RemoveWinAnimation();
		// The checks are ordered so the server state wins over the seen flag. Packed, TimedOut and
		// Idle are tested first, and only an active player falls through to seen or blind. For
		// example, a player with isSeen true and state "Packed" gets "pack".
		if(PlayerData.state.Equals("Packed"))
		{
			currentState = "pack";
		}
		else if(PlayerData.state.Equals("TimedOut"))
		{
			currentState = "TimedOut";
		}
		else if(PlayerData.state.Equals("Idle"))
		{
			currentState = "Idle";
		}
		else if(PlayerData.isSeen)
		{
			currentState = "seen";
		}
		else{
			currentState = "blind";
		}

		// The dealer marker is shown when the player's tpId equals the table's dealer_index.
		if(PlayerData.tpId.Equals(GameManager.Instance.table.dealer_index))
		{
			transform.FindChild("PlayingState/ProfileDetail/DIcon").gameObject.SetActive(true);
		}
		else{
			transform.FindChild("PlayingState/ProfileDetail/DIcon").gameObject.SetActive(false);
		}

		// A non-empty badge_name is used as a Resources path for the VIP icon texture; a null or
		// empty name hides the icon.
		if(PlayerData.badge_name!=null && PlayerData.badge_name.Length>0)
		{
			transform.FindChild("PlayingState/ProfileDetail/VipIcon").GetComponent<UITexture>().mainTexture = Resources.Load(PlayerData.badge_name) as Texture;
			transform.FindChild("PlayingState/ProfileDetail/VipIcon").gameObject.SetActive(true);
		}
		else{
			transform.FindChild("PlayingState/ProfileDetail/VipIcon").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Shows a received gift and is ignored on an empty seat. UpdateState runs first so
	/// currentState is fresh when the switch picks which panel's gift sprite to show. Blind and
	/// Idle use BlindState, pack and TimedOut use PackState, and seen uses SeenState.
	/// </summary>
	public void OnGetGift(string id)
	{
		if(PlayerData == null)
		{
			return;
		}
		PlayerData.currentGift = id;
		UpdateState();
		
		// The gift id is written to the sprites of all three panels, so the gift stays correct
		// when ToggleState later switches the active panel.
		transform.FindChild("PlayingState/BlindState/GiftIcon").gameObject.SetActive(false);
		transform.FindChild("PlayingState/PackState/GiftIcon").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/GiftIcon").gameObject.SetActive(false);

		transform.FindChild("PlayingState/BlindState/GiftSprite").GetComponent<UISprite>().spriteName = PlayerData.currentGift;
		transform.FindChild("PlayingState/PackState/GiftSprite").GetComponent<UISprite>().spriteName = PlayerData.currentGift;
		transform.FindChild("PlayingState/SeenState/GiftSprite").GetComponent<UISprite>().spriteName = PlayerData.currentGift;
		
		switch(currentState)
		{
		case "blind":
			transform.FindChild("PlayingState/BlindState/GiftSprite").gameObject.SetActive(true);
			break;
		case "pack":
			transform.FindChild("PlayingState/PackState/GiftSprite").gameObject.SetActive(true);
			break;
		case "TimedOut":
			transform.FindChild("PlayingState/PackState/GiftSprite").gameObject.SetActive(true);
			break;
		case "seen":
			transform.FindChild("PlayingState/SeenState/GiftSprite").gameObject.SetActive(true);
			break;
		case "Idle":
			transform.FindChild("PlayingState/BlindState/GiftSprite").gameObject.SetActive(true);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Refreshes the state labels at the start of a turn. The card sprites go back to white,
	/// undoing the gray that ShowFrontCards gives a losing hand at game over.
	/// </summary>
	public void GameTurnStart()
	{
		UpdateState();

		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite1").GetComponent<UISprite>().color = Color.white;
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite2").GetComponent<UISprite>().color = Color.white;
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite3").GetComponent<UISprite>().color = Color.white;

		switch(currentState)
		{
		// Idle seats show WAIT. TimedOut has no case here, so such a seat keeps whatever labels it
		// already had.
		case "Idle":
			transform.FindChild("PlayingState/BlindState/BlindTxtBase").gameObject.SetActive(true);
			transform.FindChild("PlayingState/BlindState/StateLabel").gameObject.SetActive(true);
			transform.FindChild("PlayingState/BlindState/StateLabel").GetComponent<UILabel>().text = "WAIT";
			break;
		// On a blind turn the local player gets the SeeCardBtn instead of a BLIND label; other
		// players get the label.
		case "blind":
			if(PlayerData.tpId.Equals(GameManager.Instance.player.tpId))
			{
				transform.FindChild("PlayingState/BlindState/SeeCardBtn").gameObject.SetActive(true);
			}
			else{
				transform.FindChild("PlayingState/BlindState/BlindTxtBase").gameObject.SetActive(true);
				transform.FindChild("PlayingState/BlindState/StateLabel").gameObject.SetActive(true);
				transform.FindChild("PlayingState/BlindState/StateLabel").GetComponent<UILabel>().text = "BLIND";
			}
			break;
		case "pack":
			transform.FindChild("PlayingState/PackState/StateLabel").gameObject.SetActive(true);
			transform.FindChild("PlayingState/PackState/PackTxtBase").gameObject.SetActive(true);
			break;
		case "seen":
			// Seen labels are shown only for other players. ALL-IN takes priority over CHAAL
			// (played_seen above 0), and CHAAL over SEEN. The matching text base is shown and the
			// other one hidden.
			if(!PlayerData.tpId.Equals(GameManager.Instance.player.tpId))
			{
				transform.FindChild("PlayingState/SeenState/StateLabel").gameObject.SetActive(true);
				if(PlayerData.is_all_in)
				{
					transform.FindChild("PlayingState/SeenState/StateLabel").GetComponent<UILabel>().text = "ALL-IN";
					transform.FindChild("PlayingState/SeenState/AllInTxtBase").gameObject.SetActive(true);
					transform.FindChild("PlayingState/SeenState/SeenTxtBase").gameObject.SetActive(false);
				}
				else if(PlayerData.played_seen > 0)
				{
					transform.FindChild("PlayingState/SeenState/StateLabel").GetComponent<UILabel>().text = "CHAAL";
					transform.FindChild("PlayingState/SeenState/SeenTxtBase").gameObject.SetActive(true);
					transform.FindChild("PlayingState/SeenState/AllInTxtBase").gameObject.SetActive(false);
				}
				else
				{
					transform.FindChild("PlayingState/SeenState/StateLabel").GetComponent<UILabel>().text = "SEEN";
					transform.FindChild("PlayingState/SeenState/AllInTxtBase").gameObject.SetActive(false);
					transform.FindChild("PlayingState/SeenState/SeenTxtBase").gameObject.SetActive(true);
				}
			}
			break;
		default:
			break;
		}
	}

	// Update data and visual for player state
	public void AssignSeatToPlayer(Player p)
	{
		// Seats p. PlayerData refers to the same object the caller passed, so is_watcher and later
		// state changes written through PlayerData are visible to the caller.
		PlayerData = p;
		PlayerData.is_watcher = false;

		// Only PlayingState stays active; ToggleState picks the state panel inside it later.
		transform.FindChild("SitHereState").gameObject.SetActive(false);
		transform.FindChild("EmptyState").gameObject.SetActive(false);
		transform.FindChild("PlayingState").gameObject.SetActive(true);

		// Effect sizes and lifetimes are scaled by the orthographic size of the scene object named
		// Camera. GameObject.Find returns null if no active object has that name.
		float cameraSize = GameObject.Find("Camera").GetComponent<Camera>().orthographicSize;
		// These values are multiplied, not assigned, so they compound if a seat is assigned twice
		// without being cleared. The deassign methods reset the winner text size and the effect
		// lifetimes to 1 to keep this from happening. Example: with an orthographicSize of 1.5, a
		// lifetime of 1 becomes 1.5, and a second assignment without a reset makes it 2.25.
		transform.FindChild ("PlayingState/ProfileDetail/WinnerText").GetComponent<ParticleSystem> ().startSize *= cameraSize;
		transform.FindChild ("PlayingState/SeenState/SeenEffect").GetComponent<ParticleSystem> ().startLifetime *= cameraSize;
		transform.FindChild ("PlayingState/SeenState/SideShowEffect").GetComponent<ParticleSystem> ().startLifetime *= cameraSize;
		transform.FindChild ("PlayingState/BlindState/BlindEffect").GetComponent<ParticleSystem> ().startLifetime *= cameraSize;
		transform.FindChild ("PlayingState/BlindState/SideShowEffect").GetComponent<ParticleSystem> ().startLifetime *= cameraSize;

		transform.FindChild ("PlayingState/SeenState/SeenEffect/dots").GetComponent<ParticleSystem> ().startLifetime *= cameraSize;
		transform.FindChild ("PlayingState/SeenState/SideShowEffect/dots").GetComponent<ParticleSystem> ().startLifetime *= cameraSize;
		transform.FindChild ("PlayingState/BlindState/BlindEffect/dots").GetComponent<ParticleSystem> ().startLifetime *= cameraSize;
		transform.FindChild ("PlayingState/BlindState/SideShowEffect/dots").GetComponent<ParticleSystem> ().startLifetime *= cameraSize;

		// Player3 gets larger profile particles than the other seats. With an orthographic size of
		// 2, Player3's seen and blind pictures get 0.9 and its pack picture 0.8, while other seats
		// get 0.7 and 0.64. UpdateProfilePic, reached next through UpdateProfiledDetail, sets
		// these sizes again at its end, except when it returns early for a Facebook-linked avatar
		// numbered 1 to 10.
		if (name.Equals ("Player3")) {
			transform.FindChild ("PlayingState/SeenState/ParticleProfile").GetComponent<ParticleSystem> ().startSize = cameraSize * 0.45f;
			transform.FindChild ("PlayingState/BlindState/ParticleProfile").GetComponent<ParticleSystem> ().startSize = cameraSize * 0.45f;
			transform.FindChild ("PlayingState/PackState/ParticleProfile").GetComponent<ParticleSystem> ().startSize = cameraSize * 0.40f;
		} else {
			transform.FindChild ("PlayingState/SeenState/ParticleProfile").GetComponent<ParticleSystem> ().startSize = cameraSize * 0.35f;
			transform.FindChild ("PlayingState/BlindState/ParticleProfile").GetComponent<ParticleSystem> ().startSize = cameraSize * 0.35f;
			transform.FindChild ("PlayingState/PackState/ParticleProfile").GetComponent<ParticleSystem> ().startSize = cameraSize * 0.32f;
		}
		// UpdateProfiledDetail fills the name labels on all three panels and loads the picture.
		// ToggleState then chooses the visible panel, gift sprites and labels from the player's
		// state.
		UpdateProfiledDetail();
		ToggleState();
	}

	// Show front cards for player on side show
	public void ShowFrontCardsOnSideShow()
	{
		// Reveals this player's three cards for a side show, without the state and game-over
		// checks that ShowFrontCards makes. If the front cards are already visible it returns, so
		// repeat calls do nothing. PlayerData.cards must hold at least three entries.
		if(transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont").gameObject.activeSelf)
		{
			return;
		}
		// The static stack goes off and the back stack on, then the front sprites are filled. A
		// "*" card is drawn with the Joker sprite; any other value is used directly as the sprite
		// name.
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/StaticCardCont").gameObject.SetActive(false);
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont").gameObject.SetActive(true);
		if(PlayerData.cards[0].Equals("*"))
		{
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite1").GetComponent<UISprite>().spriteName = "Joker";
		}
		else
		{
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite1").GetComponent<UISprite>().spriteName = PlayerData.cards[0];
		}
		if(PlayerData.cards[1].Equals("*"))
		{
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite2").GetComponent<UISprite>().spriteName = "Joker";
		}
		else
		{
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite2").GetComponent<UISprite>().spriteName = PlayerData.cards[1];
		}
		if(PlayerData.cards[2].Equals("*"))
		{
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite3").GetComponent<UISprite>().spriteName = "Joker";
		}
		else
		{
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite3").GetComponent<UISprite>().spriteName = PlayerData.cards[2];
		}
		// The front container is enabled only after all three sprite names are set.
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont").gameObject.SetActive(true);
	}
	/// <summary>
	/// Reveals the cards at turn over or game over, using the same "*" to Joker rule as the
	/// side-show reveal. PlayerData.cards needs at least three entries once the early checks pass.
	/// </summary>
	public void ShowFrontCards()
	{
		// When the table's all_packed flag is set, only the static stack is hidden and no cards
		// are revealed.
		if (GameManager.Instance.table.all_packed) {
			transform.FindChild ("PlayingState/ProfileDetail/PlayingCard/StaticCardCont").gameObject.SetActive (false);
			return;
		}
		// Players who packed, timed out or are idle keep their cards hidden.
		if (PlayerData.state.Equals ("Packed") || PlayerData.state.Equals ("Idle") || PlayerData.state.Equals("TimedOut")) {
			return;
		}

		// At game over this seat's cards are tinted gray unless its tpId matches winner_id.
		// GameTurnStart sets the tint back to white.
		if (GameManager.Instance.table.state == TableStates.GameOver) {
			if (!PlayerData.tpId.Equals (GameManager.Instance.table.gameOverData.winner_id)) {

				transform.FindChild ("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite1").GetComponent<UISprite> ().color = Color.gray;
				transform.FindChild ("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite2").GetComponent<UISprite> ().color = Color.gray;
				transform.FindChild ("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite3").GetComponent<UISprite> ().color = Color.gray;
			} else {
				Debug.Log ("*** winner so no need to gray out");
			}
		}
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/StaticCardCont").gameObject.SetActive(false);
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont").gameObject.SetActive(true);
		if(PlayerData.cards[0].Equals("*"))
		{
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite1").GetComponent<UISprite>().spriteName = "Joker";
		}
		else
		{
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite1").GetComponent<UISprite>().spriteName = PlayerData.cards[0];
		}
		if(PlayerData.cards[1].Equals("*"))
		{
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite2").GetComponent<UISprite>().spriteName = "Joker";
		}
		else
		{
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite2").GetComponent<UISprite>().spriteName = PlayerData.cards[1];
		}
		if(PlayerData.cards[2].Equals("*"))
		{
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite3").GetComponent<UISprite>().spriteName = "Joker";
		}
		else
		{
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite3").GetComponent<UISprite>().spriteName = PlayerData.cards[2];
		}
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont").gameObject.SetActive(true);
	}

	/// <summary>
	/// Shows the face-down stack. The front and back containers are hidden and the static one
	/// shown, then the PlayingCard group itself is made visible.
	/// </summary>
	public void ShowBackCards()
	{
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont").gameObject.SetActive(false);
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont").gameObject.SetActive(false);
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/StaticCardCont").gameObject.SetActive(true);
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard").gameObject.SetActive(true);
	}

	// Deassign player seat
	public void DeassignSeatToPlayer()
	{
		// Performs the same clearing steps as DeassignSeatOnStandUp. PlayerData must likewise be
		// set on entry, and it is nulled at the end.
		RemoveWinAnimation();
		if(PlayerData.tpId.Equals(GameManager.Instance.player.tpId))
		{
			transform.FindChild("PlayingState/BlindState/SeeCardBtn").gameObject.SetActive(false);
			transform.parent.parent.FindChild("GameControl/ChaalBtn").gameObject.SetActive(false);
			transform.parent.parent.FindChild("GameControl/BlindBtn").gameObject.SetActive(true);
			transform.parent.parent.FindChild("GameControl/ShowBtn").gameObject.SetActive(false);
			transform.parent.parent.FindChild("GameControl/SideShowBtn").gameObject.SetActive(false);
			transform.parent.parent.FindChild("GameControl").gameObject.SetActive(false);
		}
		// Puts the winner text size and the lifetimes back to 1 so the cameraSize multiplication
		// in AssignSeatToPlayer starts from a known base next time.
		transform.FindChild ("PlayingState/ProfileDetail/WinnerText").GetComponent<ParticleSystem> ().startSize = 1f;
		transform.FindChild ("PlayingState/SeenState/SeenEffect").GetComponent<ParticleSystem> ().startLifetime = 1f;
		transform.FindChild ("PlayingState/SeenState/SideShowEffect").GetComponent<ParticleSystem> ().startLifetime = 1f;
		transform.FindChild ("PlayingState/BlindState/BlindEffect").GetComponent<ParticleSystem> ().startLifetime = 1f;
		transform.FindChild ("PlayingState/BlindState/SideShowEffect").GetComponent<ParticleSystem> ().startLifetime = 1f;

		transform.FindChild ("PlayingState/SeenState/SeenEffect/dots").GetComponent<ParticleSystem> ().startLifetime = 1f;
		transform.FindChild ("PlayingState/SeenState/SideShowEffect/dots").GetComponent<ParticleSystem> ().startLifetime = 1f;
		transform.FindChild ("PlayingState/BlindState/BlindEffect/dots").GetComponent<ParticleSystem> ().startLifetime = 1f;
		transform.FindChild ("PlayingState/BlindState/SideShowEffect/dots").GetComponent<ParticleSystem> ().startLifetime = 1f;


		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont").gameObject.SetActive(false);
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont").gameObject.SetActive(false);
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/StaticCardCont").gameObject.SetActive(true);
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard").gameObject.SetActive(false);
		transform.FindChild("PlayingState/ProfileDetail/ChipsVal").GetComponent<UILabel>().text = string.Empty;
		transform.FindChild("PlayingState/SeenState/PlayerName").GetComponent<UILabel>().text = string.Empty;
		transform.FindChild("PlayingState/SeenState/SeenEffect").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/StateLabel").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/SeenTxtBase").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/AllInTxtBase").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/GiftSprite").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/Crown").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/GiftIcon").gameObject.SetActive(true);
		transform.FindChild("PlayingState/SeenState/TimerSprite").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/SideShowEffect").gameObject.SetActive(false);

		transform.FindChild("PlayingState/BlindState/PlayerName").GetComponent<UILabel>().text = string.Empty;
		transform.FindChild("PlayingState/BlindState/BlindEffect").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState/BlindTxtBase").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState/StateLabel").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState/GiftSprite").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState/Crown").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState/GiftIcon").gameObject.SetActive(true);
		transform.FindChild("PlayingState/BlindState/TimerSprite").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState/SideShowEffect").gameObject.SetActive(false);

		transform.FindChild("PlayingState/PackState/PlayerName").GetComponent<UILabel>().text = string.Empty;
		transform.FindChild("PlayingState/PackState/GiftSprite").gameObject.SetActive(false);
		transform.FindChild("PlayingState/PackState/StateLabel").gameObject.SetActive(false);
		transform.FindChild("PlayingState/PackState/PackTxtBase").gameObject.SetActive(false);
		transform.FindChild("PlayingState/PackState/Crown").gameObject.SetActive(false);
		transform.FindChild("PlayingState/PackState/GiftIcon").gameObject.SetActive(true);
		
		transform.FindChild("PlayingState/SeenState").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState").gameObject.SetActive(false);
		transform.FindChild("PlayingState/PackState").gameObject.SetActive(false);
		
		if(GameManager.Instance.player.is_watcher)
		{
			transform.FindChild("EmptyState").gameObject.SetActive(false);
			transform.FindChild("PlayingState").gameObject.SetActive(false);
			transform.FindChild("SitHereState").gameObject.SetActive(true);
		}
		else
		{
			transform.FindChild("EmptyState").gameObject.SetActive(true);
			transform.FindChild("PlayingState").gameObject.SetActive(false);
			transform.FindChild("SitHereState").gameObject.SetActive(false);
		}
		
		PlayerData = null;
	}

	/// <summary>
	/// Chooses the profile picture texture for the particle materials of all three state panels and
	/// then resizes those particles. avatarId must parse as an integer or Int32.Parse throws.
	/// </summary>
	private void UpdateProfilePic()
	{
		if(PlayerData == null)
		{
			return;
		}

		// Ids 1 to 10 load the bundled texture Avatar/<id> from Resources. Larger ids are handled
		// below with downloaded textures.
		if(System.Int32.Parse(PlayerData.avatarId) > 0 && System.Int32.Parse(PlayerData.avatarId) <= 10)
		{
			Texture tex = Resources.Load("Avatar/"+ PlayerData.avatarId) as Texture;

			transform.FindChild("PlayingState/SeenState/ParticleProfile").GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = tex;
			transform.FindChild("PlayingState/BlindState/ParticleProfile").GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = tex;
			transform.FindChild("PlayingState/PackState/ParticleProfile").GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = tex;
		}
		
		// load fb Profile picture
		if(PlayerData.fbId == null || PlayerData.fbId.Equals("null"))
		{
			// This branch handles a missing Facebook id (null or the literal "null"). Only ids
			// above 1000 get a downloaded picture; smaller ids keep the bundled texture set above
			// or whatever the material already had.
			int avatarNum = System.Int32.Parse(PlayerData.avatarId);
			
			if(avatarNum > 1000)
			{
				// A cached texture is applied directly. Otherwise the download coroutine stores
				// its result in fb_texture and calls this method again, which then takes this
				// branch.
				if(PlayerData.fb_texture != null)
				{
					transform.FindChild("PlayingState/SeenState/ParticleProfile").GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = PlayerData.fb_texture;
					transform.FindChild("PlayingState/BlindState/ParticleProfile").GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = PlayerData.fb_texture;
					transform.FindChild("PlayingState/PackState/ParticleProfile").GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = PlayerData.fb_texture;
				}
				else{
					StartCoroutine(GetOpponentS3PictureById(PlayerData.avatarId));
				}
			}
		}
		else
		{
			// With a Facebook id, a bundled avatar from 1 to 10 wins. The method returns at once,
			// which also skips the particle sizing at its end.
			int avatarNum = System.Int32.Parse(PlayerData.avatarId);
			if(avatarNum >= 1 && avatarNum <= 10)
			{
				return;
			}
			else {
				// For the local player, the texture held on GameManager's player record is copied
				// in first, so an already loaded picture is reused instead of downloaded.
				if(PlayerData.tpId.Equals(GameManager.Instance.player.tpId))
				{
					PlayerData.fb_texture = GameManager.Instance.player.fb_texture;
				}
				if(PlayerData.fb_texture != null)
				{
					transform.FindChild("PlayingState/SeenState/ParticleProfile").GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = PlayerData.fb_texture;
					transform.FindChild("PlayingState/BlindState/ParticleProfile").GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = PlayerData.fb_texture;
					transform.FindChild("PlayingState/PackState/ParticleProfile").GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = PlayerData.fb_texture;
				}
				else{
					// Downloads by Facebook id. As with the other coroutine, success stores
					// fb_texture and re-enters this method.
					StartCoroutine(GetOpponentFbPictureById(PlayerData.fbId));
				}
			}
		}
		// Particle sizes are reapplied as in AssignSeatToPlayer. For a seat other than Player3
		// with orthographic size 2, seen and blind get 0.7 and pack gets 0.6.
		float cameraSize = GameObject.Find ("Camera").GetComponent<Camera> ().orthographicSize;
		if (name.Equals ("Player3")) {
			transform.FindChild ("PlayingState/SeenState/ParticleProfile").GetComponent<ParticleSystem> ().startSize = cameraSize * 0.45f;
			transform.FindChild ("PlayingState/BlindState/ParticleProfile").GetComponent<ParticleSystem> ().startSize = cameraSize * 0.45f;
			transform.FindChild ("PlayingState/PackState/ParticleProfile").GetComponent<ParticleSystem> ().startSize = cameraSize * 0.4f;
		} else {
			transform.FindChild ("PlayingState/SeenState/ParticleProfile").GetComponent<ParticleSystem> ().startSize = cameraSize * 0.35f;
			transform.FindChild ("PlayingState/BlindState/ParticleProfile").GetComponent<ParticleSystem> ().startSize = cameraSize * 0.35f;
			transform.FindChild ("PlayingState/PackState/ParticleProfile").GetComponent<ParticleSystem> ().startSize = cameraSize * 0.3f;
		}
	}

	// Player Name and chips
	private void UpdateProfiledDetail()
	{
		// The verified icon is shown only for other players whose name equals one fixed
		// color-tagged string. It stays hidden for the local player even with that name.
		if(PlayerData.name.Equals("[ffe400]Fenvalio Sultan[-]") && !PlayerData.tpId.Equals(GameManager.Instance.player.tpId))
		{
			transform.FindChild("PlayingState/ProfileDetail/VerifiedIcon").gameObject.SetActive(true);
		}
		else
		{
			transform.FindChild("PlayingState/ProfileDetail/VerifiedIcon").gameObject.SetActive(false);
		}
		// The upper-cased name is copied to all three state panels so it reads the same whichever
		// panel ToggleState enables.
		transform.FindChild("PlayingState/SeenState/PlayerName").GetComponent<UILabel>().text = PlayerData.name.ToUpper();
		transform.FindChild("PlayingState/BlindState/PlayerName").GetComponent<UILabel>().text = PlayerData.name.ToUpper();
		transform.FindChild("PlayingState/PackState/PlayerName").GetComponent<UILabel>().text = PlayerData.name.ToUpper();
		UpdateProfilePic();
	}
	
	/// <summary>
	/// Downloads a profile picture with the legacy WWW class. The yield suspends the coroutine
	/// until the request completes.
	/// </summary>
	IEnumerator GetOpponentFbPictureById(string fb_id)
	{
		// Create Url for pic fetch
		
		string url = "http://graph.facebook.com/" + fb_id + "/picture?type=large";
		Debug.Log("----- Fb Url "+url);
		WWW www = new WWW(url);
		
		www.threadPriority = ThreadPriority.Normal;
		// Wait for download to complete
		yield return www;
		
		// The texture is kept only on success, and only if the seat still has a player, since the
		// seat may have been cleared while the download ran. Dispose runs after either outcome.
		if (www.error == null && PlayerData!=null) {
			PlayerData.fb_texture = www.texture;
			// Update ui with profile pic
			UpdateProfilePic();
		}
		www.Dispose();
	}

	IEnumerator GetOpponentS3PictureById(string id)
	{
		// Create Url for pic fetch
		
		string url =GameManager.Instance.config.app_url + "/img/profc/"+ id + ".png";
		// The address is built from the configured app_url and the avatar id. Success is handled
		// the same way as in the Facebook download.
		Debug.Log("----- S3 Url "+url);
		WWW www = new WWW(url);
		
		www.threadPriority = ThreadPriority.Normal;
		// Wait for download to complete
		yield return www;
		
		if (www.error == null && PlayerData!=null) {
			PlayerData.fb_texture = www.texture;
			// Update ui with profile pic
			UpdateProfilePic();
		}
		www.Dispose();
	}

	// update player seat on the end of turn
	// Set turn values to false
	public void UpdateSeatOnTurnOver()
	{
		// Ends this seat's turn. On both the blind and seen panels, each timer animation is
		// stopped before its sprite is hidden, and the effects, labels and text bases are hidden.
		UpdateState();
		transform.FindChild("PlayingState/BlindState/TimerSprite").GetComponent<TimerCtrl>().UpdateTimerAnim(false);
		transform.FindChild("PlayingState/BlindState/BlindEffect").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState/TimerSprite").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState/BlindTxtBase").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState/SideShowEffect").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState/StateLabel").gameObject.SetActive(false);

		transform.FindChild("PlayingState/SeenState/TimerSprite").GetComponent<TimerCtrl>().UpdateTimerAnim(false);
		transform.FindChild("PlayingState/SeenState/SeenEffect").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/TimerSprite").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/SeenTxtBase").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/AllInTxtBase").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/StateLabel").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/SideShowEffect").gameObject.SetActive(false);

		// SeeCardBtn belongs to the local player only.
		if(PlayerData.tpId.Equals(GameManager.Instance.player.tpId))
		{
			transform.FindChild("PlayingState/BlindState/SeeCardBtn").gameObject.SetActive(false);
		}

		// The shared GameControl panel is hidden whichever seat this is.
		transform.parent.parent.FindChild("GameControl").gameObject.SetActive(false);
		
		// Cards are revealed only if the player holds any. ShowFrontCards itself skips packed,
		// idle and timed-out players.
		if(PlayerData.cards.Count > 0)
		{
			ShowFrontCards();
		}
		
		// The win animation is delayed by 1 second. AddWinAnimation checks PlayerData again
		// because the seat can be cleared before it runs.
		Invoke("AddWinAnimation",1f);
	}

	/// <summary>
	/// Adds the win prefab for a side-show winner with its WhiteRay, YellowRay and particle
	/// children turned off. Its separate name keeps RemoveWinAnimation from removing it;
	/// RemoveSideShowWinAnimation does that after 3 seconds.
	/// </summary>
	public void AddSideShowWinAnimation()
	{
		if(PlayerData == null)
		{
			return;
		}
		GameObject sideShowWinAnim = NGUITools.AddChild(this.gameObject, transform.parent.parent.GetComponent<GameplayManager>().WinAnimationPrefab);
		sideShowWinAnim.transform.FindChild("WhiteRay").gameObject.SetActive(false);
		sideShowWinAnim.transform.FindChild("YellowRay").gameObject.SetActive(false);
		sideShowWinAnim.transform.FindChild("Particle System").gameObject.SetActive(false);
		sideShowWinAnim.name = "SideShowWinAnimation";
		// Placed at z = 50 in the seat's local space. The ring is then offset per seat: up for
		// Player1 and Player5, left for Player4, right for Player2, and left at the prefab's own
		// position for any other seat.
		sideShowWinAnim.transform.localPosition = new Vector3(0f, 0f,50f);
		if(this.name.Equals("Player1") || this.name.Equals("Player5"))
		{
			sideShowWinAnim.transform.FindChild("Ring").localPosition = new Vector3(0f,17f, 0f);
		}
		else if(this.name.Equals("Player4"))
		{
			sideShowWinAnim.transform.FindChild("Ring").localPosition = new Vector3(-17f, 0f, 0f);
		}
		else if(this.name.Equals("Player2"))
		{
			sideShowWinAnim.transform.FindChild("Ring").localPosition = new Vector3(17f, 0f, 0f);
		}
		Invoke("RemoveSideShowWinAnimation", 3f);
	}

	/// <summary>
	/// Runs 1 second after UpdateSeatOnTurnOver; only a round winner gets the animation.
	/// </summary>
	private void AddWinAnimation()
	{
		if(PlayerData == null)
		{
			return;
		}
		if(PlayerData.IsRoundWinner)
		{
			// A dealer chat line, with %NAME replaced by the player's name, is posted only when
			// this round winner is not the game's winner_id. The game winner gets only a log line.
			if(PlayerData.tpId.Equals(GameManager.Instance.table.gameOverData.winner_id))
			{
				Debug.Log ("Nothin got do");
			}
			else
			{
				transform.parent.parent.GetComponent<GameplayManager>().AddDealerChat(GameManager.Instance.DealerChatMessages.GameOver.Replace("%NAME",PlayerData.name),0);
			}
			// Named WinAnimation so RemoveWinAnimation can find it. Together with WinnerText it is
			// removed after 4 seconds, or sooner by any UpdateState call.
			GameObject winAnim = NGUITools.AddChild(this.gameObject,transform.parent.parent.GetComponent<GameplayManager>().WinAnimationPrefab);
			winAnim.name = "WinAnimation";
			winAnim.gameObject.transform.localPosition = new Vector3(0f, 0f,50f);
			if(this.name.Equals("Player1") || this.name.Equals("Player5"))
			{
				winAnim.transform.FindChild("Ring").localPosition = new Vector3(0f,17f, 0f);
			}
			else if(this.name.Equals("Player4"))
			{
				winAnim.transform.FindChild("Ring").localPosition = new Vector3(-17f, 0f, 0f);
			}
			else if(this.name.Equals("Player2"))
			{
				winAnim.transform.FindChild("Ring").localPosition = new Vector3(12f, 0f, 0f);
			}

			transform.FindChild("PlayingState/ProfileDetail/WinnerText").gameObject.SetActive(true);	


			Invoke("RemoveWinAnimation", 4f);
		}
	}
	
	/// <summary>
	/// Hides WinnerText and destroys one child named WinAnimation if there is one. Unity's Destroy
	/// takes effect at the end of the frame. When there is no such child, only WinnerText is
	/// hidden.
	/// </summary>
	public void RemoveWinAnimation()
	{
		transform.FindChild("PlayingState/ProfileDetail/WinnerText").gameObject.SetActive(false);	
		if(transform.FindChild("WinAnimation"))
		{
			Destroy(transform.FindChild("WinAnimation").gameObject);
		}
	}

	/// <summary>
	/// Removes the side-show ring added by AddSideShowWinAnimation; nothing happens if it is
	/// already gone.
	/// </summary>
	private void RemoveSideShowWinAnimation()
	{
		if(transform.FindChild("SideShowWinAnimation"))
		{
			Destroy(transform.FindChild("SideShowWinAnimation").gameObject);
		}
	}

	/// <summary>
	/// Shows or hides the crown on all three state panels together, so it stays consistent through
	/// panel switches.
	/// </summary>
	public void ShowCrownAfterAnimDelay(bool isShow=true)
	{
		if(isShow){
			transform.FindChild("PlayingState/SeenState/Crown").gameObject.SetActive(true);
			transform.FindChild("PlayingState/BlindState/Crown").gameObject.SetActive(true);
			transform.FindChild("PlayingState/PackState/Crown").gameObject.SetActive(true);
		}
		else {
			transform.FindChild("PlayingState/SeenState/Crown").gameObject.SetActive(false);
			transform.FindChild("PlayingState/BlindState/Crown").gameObject.SetActive(false);
			transform.FindChild("PlayingState/PackState/Crown").gameObject.SetActive(false);
		}

	}
	// On new round start
	public void OnNewRoundStart()
	{
		// Resets the per-round flags and sets the state to "Idle", so the next UpdateState maps
		// the seat to Idle. PlayerData must be set.
		PlayerData.played_seen = 0;
		PlayerData.lacks_chips = false; 
		PlayerData.is_all_in = false;
		RemoveWinAnimation();
		PlayerData.isSeen   = false;
		PlayerData.state = "Idle";
		
		// The scales are set absolutely, so repeated rounds do not compound. The pack panel gets
		// 0.9, and the cards get 0.9 for Player3 and 0.7 for other seats.
		transform.FindChild("PlayingState/PackState").localScale = new Vector3(0.9f, 0.9f, 0.9f);
		if(name == "Player3") {
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard").localScale = new Vector3(0.9f, 0.9f, 0.9f);
		}
		else {
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard").localScale = new Vector3(0.7f, 0.7f, 0.7f);
		}

		// Side show cards
		transform.FindChild("PlayingState/SeenState/AllInTxtBase").gameObject.SetActive(false);
		transform.FindChild("PlayingState/SeenState/SeenTxtBase").gameObject.SetActive(false);
		// Each card tween is reset, the containers are hidden, and then the tweens are re-enabled,
		// so they can play from their starting values next time.
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont/CardTexture1").GetComponent<TweenPosition>().Reset();
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont/CardTexture3").GetComponent<TweenPosition>().Reset();
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont/CardTexture1").GetComponent<TweenRotation>().Reset();
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont/CardTexture2").GetComponent<TweenRotation>().Reset();
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont/CardTexture3").GetComponent<TweenRotation>().Reset();
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont/CardTexture1").GetComponent<TweenRotation2>().Reset();
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont/CardTexture3").GetComponent<TweenRotation2>().Reset();
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite1").GetComponent<TweenPosition>().Reset();
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite2").GetComponent<TweenPosition>().Reset();
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite3").GetComponent<TweenPosition>().Reset();
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite1").GetComponent<TweenRotation>().Reset();
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite2").GetComponent<TweenRotation>().Reset();
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite3").GetComponent<TweenRotation>().Reset();

		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont").gameObject.SetActive(false);
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont").gameObject.SetActive(false);

		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont/CardTexture1").GetComponent<TweenPosition>().enabled = true;
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont/CardTexture3").GetComponent<TweenPosition>().enabled = true;
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont/CardTexture1").GetComponent<TweenRotation>().enabled = true;
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont/CardTexture2").GetComponent<TweenRotation>().enabled = true;
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont/CardTexture3").GetComponent<TweenRotation>().enabled = true;
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont/CardTexture1").GetComponent<TweenRotation2>().enabled = true;
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont/CardTexture3").GetComponent<TweenRotation2>().enabled = true;

		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite1").GetComponent<TweenPosition>().enabled = true;
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite2").GetComponent<TweenPosition>().enabled = true;
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite3").GetComponent<TweenPosition>().enabled = true;
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite1").GetComponent<TweenRotation>().enabled = true;
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite2").GetComponent<TweenRotation>().enabled = true;
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite3").GetComponent<TweenRotation>().enabled = true;

		// The outer back cards are fanned to world z rotations of 25 and -25 degrees; the middle
		// card is left as it is.
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont/CardTexture1").gameObject.transform.eulerAngles = new Vector3(0f, 0f, 25f);
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont/CardTexture3").gameObject.transform.eulerAngles = new Vector3(0f, 0f, -25f);
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/StaticCardCont").gameObject.SetActive(true);
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard").gameObject.SetActive(false);
		


		// The chips label is cleared and BlindState becomes the visible panel. SeeCardBtn is
		// hidden for the local player until ToogleOnTurn shows it.
		transform.FindChild("PlayingState/ProfileDetail/ChipsVal").GetComponent<UILabel>().text = string.Empty;
		
		transform.FindChild("PlayingState/SeenState").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState").gameObject.SetActive(true);
		transform.FindChild("PlayingState/PackState").gameObject.SetActive(false);

		if(PlayerData.tpId.Equals(GameManager.Instance.player.tpId))
		{
			transform.FindChild("PlayingState/BlindState/SeeCardBtn").gameObject.SetActive(false);
		}

		// RoundStartChips snapshots chipsBal, giving this round's starting balance.
		PlayerData.RoundStartChips = PlayerData.chipsBal;
	}

	// Update visual when side show decline either by request player or other player
	public void OnSideShowDecline(bool isRequestPlayer)
	{
		// Undoes the side-show look: the state's normal effect returns and SideShowEffect is
		// hidden. On the requesting seat the timer is also stopped and hidden. Pack and other
		// states are left alone.
		UpdateState();
		switch(currentState)
		{
		case "blind":
			transform.FindChild("PlayingState/BlindState/BlindEffect").gameObject.SetActive(true);
			transform.FindChild("PlayingState/BlindState/SideShowEffect").gameObject.SetActive(false);
			if(isRequestPlayer)
			{
				transform.FindChild("PlayingState/BlindState/TimerSprite").GetComponent<TimerCtrl>().UpdateTimerAnim(false);
				transform.FindChild("PlayingState/BlindState/TimerSprite").gameObject.SetActive(false);
				}
			break;
		case "pack":
			break;
		case "seen":
			transform.FindChild("PlayingState/SeenState/SeenEffect").gameObject.SetActive(true);
			transform.FindChild("PlayingState/SeenState/SideShowEffect").gameObject.SetActive(false);
			if(isRequestPlayer)
			{
				transform.FindChild("PlayingState/SeenState/TimerSprite").GetComponent<TimerCtrl>().UpdateTimerAnim(false);
				transform.FindChild("PlayingState/SeenState/TimerSprite").gameObject.SetActive(false);
			}
			break;
		default:
			break;
		}
	}

	//  Update side show when accepted by other player
	public void OnSideShowAccept(bool isRequestPlayer, bool isLooser)
	{
		// Restores the normal effect exactly as a decline does, and stops the requesting seat's
		// timer.
		UpdateState();
		switch(currentState)
		{
		case "blind":
			transform.FindChild("PlayingState/BlindState/BlindEffect").gameObject.SetActive(true);
			transform.FindChild("PlayingState/BlindState/SideShowEffect").gameObject.SetActive(false);
			if(isRequestPlayer)
			{
				transform.FindChild("PlayingState/BlindState/TimerSprite").GetComponent<TimerCtrl>().UpdateTimerAnim(false);
				transform.FindChild("PlayingState/BlindState/TimerSprite").gameObject.SetActive(false);
			}
			break;
		case "pack":
			break;
		case "seen":
			transform.FindChild("PlayingState/SeenState/SeenEffect").gameObject.SetActive(true);
			transform.FindChild("PlayingState/SeenState/SideShowEffect").gameObject.SetActive(false);
			if(isRequestPlayer)
			{
				transform.FindChild("PlayingState/SeenState/TimerSprite").GetComponent<TimerCtrl>().UpdateTimerAnim(false);
				transform.FindChild("PlayingState/SeenState/TimerSprite").gameObject.SetActive(false);
			}
			break;
		default:
			break;
		}
		// The losing seat is marked Packed, and ToggleState switches it to the pack panel. If
		// packed_by_side_show is set, that branch keeps the revealed cards for 3 seconds before
		// resetting them.
		if(isLooser){
			PlayerData.state = "Packed";
			ToggleState();
		}
	}

	// Update side show request on seat
	// Send isRequestPlayer = true if this seat is request player for side show
	public void OnSideShowRequest(bool isRequestPlayer)
	{
		// Replaces the state effect with SideShowEffect. On the requesting seat the timer is
		// stopped, hidden, then shown and started again. TimerVal is set just before the restart:
		// to the table's ssturn_time on the blind panel and to 1 on the seen panel.
		UpdateState();
		switch(currentState)
		{
		case "blind":
			transform.FindChild("PlayingState/BlindState/BlindEffect").gameObject.SetActive(false);
			transform.FindChild("PlayingState/BlindState/SideShowEffect").gameObject.SetActive(true);
			if(isRequestPlayer)
			{
				transform.FindChild("PlayingState/BlindState/TimerSprite").GetComponent<TimerCtrl>().UpdateTimerAnim(false);
				transform.FindChild("PlayingState/BlindState/TimerSprite").gameObject.SetActive(false);
				TimerVal = GameManager.Instance.table.ssturn_time;
				transform.FindChild("PlayingState/BlindState/TimerSprite").gameObject.SetActive(true);
				transform.FindChild("PlayingState/BlindState/TimerSprite").GetComponent<TimerCtrl>().UpdateTimerAnim(true);
			}
			break;
		case "pack":
			break;
		case "seen":
			transform.FindChild("PlayingState/SeenState/SeenEffect").gameObject.SetActive(false);
			transform.FindChild("PlayingState/SeenState/SideShowEffect").gameObject.SetActive(true);
			if(isRequestPlayer)
			{
				transform.FindChild("PlayingState/SeenState/TimerSprite").GetComponent<TimerCtrl>().UpdateTimerAnim(false);
				transform.FindChild("PlayingState/SeenState/TimerSprite").gameObject.SetActive(false);
				TimerVal = 1f;
				transform.FindChild("PlayingState/SeenState/TimerSprite").gameObject.SetActive(true);
				transform.FindChild("PlayingState/SeenState/TimerSprite").GetComponent<TimerCtrl>().UpdateTimerAnim(true);		
			}
			break;
		default:
			break;
		}
	}
	
	// Update things on Turn start
	public void ToogleOnTurn(bool myTurn = false)
	{
		
		// Called for a seat when a turn starts; myTurn says whether the turn is this seat's. A
		// Packed player is skipped entirely, but TimedOut and Idle players continue.
		UpdateState();
		if(PlayerData.state.Equals("Packed"))
		{
			return;
		}
		TimerVal = 1f;
		
		// The seat whose turn it is gets its effect and a running timer. Sound, vibration and the
		// action buttons follow only when that seat is the local player.
		if(myTurn)
		{
			TimerVal = 1f;
			switch(currentState)
			{
			case "blind":
				transform.FindChild("PlayingState/BlindState/BlindEffect").gameObject.SetActive(true);
				transform.FindChild("PlayingState/BlindState/TimerSprite").gameObject.SetActive(true);
				transform.FindChild("PlayingState/BlindState/TimerSprite").GetComponent<TimerCtrl>().UpdateTimerAnim(true);
				break;
			case "pack":
				break;
			case "seen":
				transform.FindChild("PlayingState/SeenState/SeenEffect").gameObject.SetActive(true);
				transform.FindChild("PlayingState/SeenState/TimerSprite").gameObject.SetActive(true);
				transform.FindChild("PlayingState/SeenState/TimerSprite").GetComponent<TimerCtrl>().UpdateTimerAnim(true);
				break;
			default:
				break;
			}

			// for player turn
			if(PlayerData.tpId.Equals(GameManager.Instance.player.tpId))
			{
				transform.parent.parent.GetComponent<GameplayManager>().PlaySound("turn_start");
				PlayTimerSound = true;
				if(GameManager.Instance.player.prefrences.vibrationOn)
				{
					Handheld.Vibrate();
				}
				// A player short of chips gets the all-in panel instead of the normal controls,
				// unless already all-in. Either way the method returns before GameControl is
				// configured or shown.
				if(PlayerData.lacks_chips)
				{
					if(!PlayerData.is_all_in){
						transform.parent.parent.GetComponent<GameplayManager>().AddallInPanel();
					}
					return;
				}
				
				if(PlayerData.isSeen)
				{
					transform.parent.parent.FindChild("GameControl/BlindBtn").gameObject.SetActive(false);
					transform.parent.parent.FindChild("GameControl/ChaalBtn").gameObject.SetActive(true);
				}
				else
				{
					transform.parent.parent.FindChild("GameControl/BlindBtn").gameObject.SetActive(true);
					transform.parent.parent.FindChild("GameControl/ChaalBtn").gameObject.SetActive(false);
				}
				transform.parent.parent.FindChild("GameControl/ShowBtn").gameObject.SetActive(false);
				transform.parent.parent.FindChild("GameControl/SideShowBtn").gameObject.SetActive(false);
				transform.parent.parent.FindChild("GameControl/BuyBombBtn").gameObject.SetActive(false);
				transform.parent.parent.FindChild("GameControl/BombBtn").gameObject.SetActive(false);
				
				// Show takes priority over side show. With can_show true, Show is enabled and a
				// bomb owner sees a gray Bomb button. With only can_side_show true, SideShow and
				// Bomb keep their default colors. With neither, both are shown gray. A bomb_count
				// of 0 swaps Bomb for BuyBomb in every case.
				if(GameManager.Instance.table.turnData.can_show)
				{
					transform.parent.parent.FindChild("GameControl/ShowBtn").gameObject.SetActive(true);
					if(PlayerData.bomb_count > 0){
						transform.parent.parent.FindChild("GameControl/BuyBombBtn").gameObject.SetActive(false);
						transform.parent.parent.FindChild("GameControl/BombBtn").gameObject.SetActive(true);
						transform.parent.parent.FindChild("GameControl/BombBtn/Background").GetComponent<UISprite>().color = Color.gray;
					}
					else{
						transform.parent.parent.FindChild("GameControl/BuyBombBtn").gameObject.SetActive(true);
						transform.parent.parent.FindChild("GameControl/BombBtn").gameObject.SetActive(false);
					}
				}
				else if(GameManager.Instance.table.turnData.can_side_show)
				{
					transform.parent.parent.FindChild("GameControl/SideShowBtn").gameObject.SetActive(true);
					transform.parent.parent.FindChild("GameControl/SideShowBtn/Background").GetComponent<UISprite>().color = SideShowBtnDefaultColor;
					if(PlayerData.bomb_count > 0){
						transform.parent.parent.FindChild("GameControl/BombBtn").gameObject.SetActive(true);
						transform.parent.parent.FindChild("GameControl/BuyBombBtn").gameObject.SetActive(false);
						transform.parent.parent.FindChild("GameControl/BombBtn/Background").GetComponent<UISprite>().color = BombBtnDefaultColor;
					}
					else{
						transform.parent.parent.FindChild("GameControl/BombBtn").gameObject.SetActive(false);
						transform.parent.parent.FindChild("GameControl/BuyBombBtn").gameObject.SetActive(true);
					}
				}
				else
				{
					transform.parent.parent.FindChild("GameControl/SideShowBtn").gameObject.SetActive(true);
					transform.parent.parent.FindChild("GameControl/SideShowBtn/Background").GetComponent<UISprite>().color = Color.gray;
					if(PlayerData.bomb_count > 0){
						transform.parent.parent.FindChild("GameControl/BombBtn").gameObject.SetActive(true);
						transform.parent.parent.FindChild("GameControl/BuyBombBtn").gameObject.SetActive(false);
						transform.parent.parent.FindChild("GameControl/BombBtn/Background").GetComponent<UISprite>().color = Color.gray;
					}
					else{
						transform.parent.parent.FindChild("GameControl/BombBtn").gameObject.SetActive(false);
						transform.parent.parent.FindChild("GameControl/BuyBombBtn").gameObject.SetActive(true);
					}
				}
				if(!PlayerData.isSeen)
				{
					transform.FindChild("PlayingState/BlindState/SeeCardBtn").gameObject.SetActive(true);					
				}
				else
				{
					transform.FindChild("PlayingState/BlindState/SeeCardBtn").gameObject.SetActive(false);
				}
				
				
				// Enable all button tween animations
				
				transform.parent.parent.FindChild("GameControl/IncreaseBtn").GetComponent<TweenScale>().enabled = true;
				transform.parent.parent.FindChild("GameControl/DecreaseBtn").GetComponent<TweenScale>().enabled = true;
				transform.parent.parent.FindChild("GameControl/PackBtn").GetComponent<TweenScale>().enabled = true;
				transform.parent.parent.FindChild("GameControl/ShowBtn").GetComponent<TweenScale>().enabled = true;
				transform.parent.parent.FindChild("GameControl/SideShowBtn").GetComponent<TweenScale>().enabled = true;
				transform.parent.parent.FindChild("GameControl/ChaalBtn").GetComponent<TweenScale>().enabled = true;
				transform.parent.parent.FindChild("GameControl/BlindBtn").GetComponent<TweenScale>().enabled = true;
				transform.parent.parent.FindChild("GameControl/BombBtn").GetComponent<TweenScale>().enabled = true;
				transform.parent.parent.FindChild("GameControl/BuyBombBtn").GetComponent<TweenScale>().enabled = true;
				
				transform.parent.parent.FindChild("GameControl/IncreaseBtn").GetComponent<TweenPosition>().enabled = true;
				transform.parent.parent.FindChild("GameControl/DecreaseBtn").GetComponent<TweenPosition>().enabled = true;
				transform.parent.parent.FindChild("GameControl/PackBtn").GetComponent<TweenPosition>().enabled = true;
				transform.parent.parent.FindChild("GameControl/ShowBtn").GetComponent<TweenPosition>().enabled = true;
				transform.parent.parent.FindChild("GameControl/SideShowBtn").GetComponent<TweenPosition>().enabled = true;
				transform.parent.parent.FindChild("GameControl/ChaalBtn").GetComponent<TweenPosition>().enabled = true;
				transform.parent.parent.FindChild("GameControl/BlindBtn").GetComponent<TweenPosition>().enabled = true;
				transform.parent.parent.FindChild("GameControl/BombBtn").GetComponent<TweenPosition>().enabled = true;
				transform.parent.parent.FindChild("GameControl/BuyBombBtn").GetComponent<TweenPosition>().enabled = true;
				
				transform.parent.parent.FindChild("GameControl/IncreaseBtn").GetComponent<TweenAlpha>().enabled = true;
				transform.parent.parent.FindChild("GameControl/DecreaseBtn").GetComponent<TweenAlpha>().enabled = true;
				transform.parent.parent.FindChild("GameControl/PackBtn").GetComponent<TweenAlpha>().enabled = true;
				transform.parent.parent.FindChild("GameControl/ShowBtn").GetComponent<TweenAlpha>().enabled = true;
				transform.parent.parent.FindChild("GameControl/SideShowBtn").GetComponent<TweenAlpha>().enabled = true;
				transform.parent.parent.FindChild("GameControl/ChaalBtn").GetComponent<TweenAlpha>().enabled = true;
				transform.parent.parent.FindChild("GameControl/BlindBtn").GetComponent<TweenAlpha>().enabled = true;
				transform.parent.parent.FindChild("GameControl/BombBtn").GetComponent<TweenAlpha>().enabled = true;
				transform.parent.parent.FindChild("GameControl/BuyBombBtn").GetComponent<TweenAlpha>().enabled = true;
				
				// The scale, position and alpha tweens on all nine buttons are enabled before
				// GameControl is activated. UpdateBetSliderCtrl then sets the bet controls for
				// this turn.
				transform.parent.parent.FindChild("GameControl").gameObject.SetActive(true);
				

				UpdateBetSliderCtrl();
			}
		}
		else
		{
			// When it is another seat's turn, this seat only plays the opponent sound and stops
			// its own timer and effect.
			transform.parent.parent.GetComponent<GameplayManager>().PlaySound("opp_turn_start");
			switch(currentState)
			{
			case "blind":
				transform.FindChild("PlayingState/BlindState/TimerSprite").GetComponent<TimerCtrl>().UpdateTimerAnim(false);
				transform.FindChild("PlayingState/BlindState/BlindEffect").gameObject.SetActive(false);
				transform.FindChild("PlayingState/BlindState/TimerSprite").gameObject.SetActive(false);
				break;
			case "pack":
				break;
			case "seen":
				transform.FindChild("PlayingState/SeenState/TimerSprite").GetComponent<TimerCtrl>().UpdateTimerAnim(false);
				transform.FindChild("PlayingState/SeenState/SeenEffect").gameObject.SetActive(false);
				transform.FindChild("PlayingState/SeenState/TimerSprite").gameObject.SetActive(false);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Sets the bet buttons, slider and chips label from the table's current bet. VIP and AllIn
	/// tables check only the minimum. Other tables check both limits, and the maximum check runs
	/// last, so its slider value is the one that stands.
	/// </summary>
	public void UpdateBetSliderCtrl(){
		if(GameManager.Instance.table.variation=="VIP" || GameManager.Instance.table.variation=="AllIn")
		{
			if(GameManager.Instance.table.currentBetVal == GameManager.Instance.table.turnData.min_bet)
			{
				transform.parent.parent.FindChild("GameControl/DecreaseBtn/Background").GetComponent<UISprite>().color = Color.gray;
				transform.parent.parent.FindChild("GameControl/ChaalSlider").GetComponent<UISlider>().sliderValue = 0f;
			}
			else
			{
				transform.parent.parent.FindChild("GameControl/DecreaseBtn/Background").GetComponent<UISprite>().color = DecreaseBtnDefaultColor;
				transform.parent.parent.FindChild("GameControl/ChaalSlider").GetComponent<UISlider>().sliderValue = 0.95f;
			}			
		}
		else
		{
			
			if(GameManager.Instance.table.currentBetVal == GameManager.Instance.table.turnData.min_bet)
			{
				transform.parent.parent.FindChild("GameControl/DecreaseBtn/Background").GetComponent<UISprite>().color = Color.gray;
				transform.parent.parent.FindChild("GameControl/ChaalSlider").GetComponent<UISlider>().sliderValue = 0f;
			}
			else
			{
				transform.parent.parent.FindChild("GameControl/DecreaseBtn/Background").GetComponent<UISprite>().color = DecreaseBtnDefaultColor;
				transform.parent.parent.FindChild("GameControl/ChaalSlider").GetComponent<UISlider>().sliderValue = 0.95f;
			}
			// With min_bet 10 and max_bet 80: at a bet of 10, Decrease is gray and the slider ends
			// at 0; at 40, both buttons keep their defaults and the slider ends at 0; at 80,
			// Increase is gray and the slider is 0.95. If min and max are both 10, both buttons
			// are gray and the slider ends at 0.95.
			if(GameManager.Instance.table.currentBetVal == GameManager.Instance.table.turnData.max_bet)
			{
				transform.parent.parent.FindChild("GameControl/IncreaseBtn/Background").GetComponent<UISprite>().color = Color.gray;
				transform.parent.parent.FindChild("GameControl/ChaalSlider").GetComponent<UISlider>().sliderValue = 0.95f;
			}
			else
			{
				transform.parent.parent.FindChild("GameControl/IncreaseBtn/Background").GetComponent<UISprite>().color = IncreaseBtnDefaultColor;
				transform.parent.parent.FindChild("GameControl/ChaalSlider").GetComponent<UISlider>().sliderValue = 0f;
			}
		}
		// The seat whose turn it is shows the current bet; any other seat shows the turn's
		// min_bet. Both are formatted by GetFormatedChips.
		if(PlayerData.tpId.Equals(GameManager.Instance.table.turnData.turn_player_id))
		{
			transform.FindChild("PlayingState/ProfileDetail/ChipsVal").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(GameManager.Instance.table.currentBetVal);
		}
		else
		{
			transform.FindChild("PlayingState/ProfileDetail/ChipsVal").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(GameManager.Instance.table.turnData.min_bet);
		}
	}

	/// <summary>
	/// Hides the revealed cards and restores the static stack. ToggleState invokes it 3 seconds
	/// after a side-show pack.
	/// </summary>
	private void ResetSideShowCards(){
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont").gameObject.SetActive(false);
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont").gameObject.SetActive(false);
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard/StaticCardCont").gameObject.SetActive(true);
		transform.FindChild("PlayingState/ProfileDetail/PlayingCard").gameObject.SetActive(false);
	}
	// Update player state on turn start and end for different visual states
	public void ToggleState()
	{
		// Brings the visible panel, gift display and labels in line with the player's state;
		// AssignSeatToPlayer and OnSideShowAccept call it.
		UpdateState();
		// A gift id counts only when it has at most two characters and is not "0" or "null". "12"
		// shows gift sprite 12 on all panels, while null, "0" or "123" hide the sprites and show
		// the empty gift icons.
		if(PlayerData.currentGift == null || PlayerData.currentGift.Equals("0")|| PlayerData.currentGift.Length > 2 || PlayerData.currentGift.Equals("null"))
		{
			transform.FindChild("PlayingState/BlindState/GiftSprite").gameObject.SetActive(false);
			transform.FindChild("PlayingState/PackState/GiftSprite").gameObject.SetActive(false);
			transform.FindChild("PlayingState/SeenState/GiftSprite").gameObject.SetActive(false);
			
			transform.FindChild("PlayingState/BlindState/GiftIcon").gameObject.SetActive(true);
			transform.FindChild("PlayingState/PackState/GiftIcon").gameObject.SetActive(true);
			transform.FindChild("PlayingState/SeenState/GiftIcon").gameObject.SetActive(true);
		}
		else
		{
			transform.FindChild("PlayingState/BlindState/GiftSprite").gameObject.SetActive(true);
			transform.FindChild("PlayingState/PackState/GiftSprite").gameObject.SetActive(true);
			transform.FindChild("PlayingState/SeenState/GiftSprite").gameObject.SetActive(true);
			
			transform.FindChild("PlayingState/BlindState/GiftIcon").gameObject.SetActive(false);
			transform.FindChild("PlayingState/PackState/GiftIcon").gameObject.SetActive(false);
			transform.FindChild("PlayingState/SeenState/GiftIcon").gameObject.SetActive(false);
			
			transform.FindChild("PlayingState/BlindState/GiftSprite").GetComponent<UISprite>().spriteName = PlayerData.currentGift;
			transform.FindChild("PlayingState/PackState/GiftSprite").GetComponent<UISprite>().spriteName = PlayerData.currentGift;
			transform.FindChild("PlayingState/SeenState/GiftSprite").GetComponent<UISprite>().spriteName = PlayerData.currentGift;	
		}

		// All three panels are switched off first, so the switch turns exactly one back on. A
		// state with no case leaves all three hidden.
		transform.FindChild("PlayingState/SeenState").gameObject.SetActive(false);
		transform.FindChild("PlayingState/PackState").gameObject.SetActive(false);
		transform.FindChild("PlayingState/BlindState").gameObject.SetActive(false);

		switch(currentState)
		{	
		case "blind":
			transform.FindChild("PlayingState/SeenState").gameObject.SetActive(false);
			transform.FindChild("PlayingState/PackState").gameObject.SetActive(false);
			transform.FindChild("PlayingState/BlindState").gameObject.SetActive(true);
			if(!PlayerData.tpId.Equals(GameManager.Instance.player.tpId))
			{
				transform.FindChild("PlayingState/BlindState/BlindTxtBase").gameObject.SetActive(true);
				transform.FindChild("PlayingState/BlindState/StateLabel").gameObject.SetActive(true);
				transform.FindChild("PlayingState/BlindState/StateLabel").GetComponent<UILabel>().text = "BLIND";
			}
			break;

		case "Idle":
			transform.FindChild("PlayingState/SeenState").gameObject.SetActive(false);
			transform.FindChild("PlayingState/PackState").gameObject.SetActive(false);
			transform.FindChild("PlayingState/BlindState").gameObject.SetActive(true);
			// Other players see WAIT only once the table state is at or past CardDealingEnd in the
			// TableStates order.
			if(!PlayerData.tpId.Equals(GameManager.Instance.player.tpId) && GameManager.Instance.table.state >= TableStates.CardDealingEnd)
			{
				transform.FindChild("PlayingState/BlindState/BlindTxtBase").gameObject.SetActive(true);
				transform.FindChild("PlayingState/BlindState/StateLabel").gameObject.SetActive(true);
				transform.FindChild("PlayingState/BlindState/StateLabel").GetComponent<UILabel>().text = "WAIT";
			}
			break;

		case "pack":
			// After a side-show loss, the revealed cards stay for 3 seconds before
			// ResetSideShowCards hides them. The flag is cleared, so a later ToggleState hides the
			// cards at once.
			if(PlayerData.packed_by_side_show){
				PlayerData.packed_by_side_show = false;
				Invoke("ResetSideShowCards",3f);
			}
			else {

				transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont").gameObject.SetActive(false);
				transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont").gameObject.SetActive(false);
				transform.FindChild("PlayingState/ProfileDetail/PlayingCard/StaticCardCont").gameObject.SetActive(true);
				transform.FindChild("PlayingState/ProfileDetail/PlayingCard").gameObject.SetActive(false);
			}
			if(!PlayerData.tpId.Equals(GameManager.Instance.player.tpId))
			{
				transform.FindChild("PlayingState/PackState/StateLabel").GetComponent<UILabel>().text = "PACK";
				transform.FindChild("PlayingState/PackState/StateLabel").gameObject.SetActive(true);
				transform.FindChild("PlayingState/PackState/PackTxtBase").gameObject.SetActive(true);
			}
			transform.FindChild("PlayingState/SeenState").gameObject.SetActive(false);
			transform.FindChild("PlayingState/PackState").gameObject.SetActive(true);
			transform.FindChild("PlayingState/BlindState").gameObject.SetActive(false);
			break;
		case "TimedOut":

			transform.FindChild("PlayingState/ProfileDetail/PlayingCard/BackCardCont").gameObject.SetActive(false);
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard/FrontCardCont").gameObject.SetActive(false);
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard/StaticCardCont").gameObject.SetActive(true);
			transform.FindChild("PlayingState/ProfileDetail/PlayingCard").gameObject.SetActive(false);
			// A local-player timeout hides the controls and logs an analytics event to both
			// GoogleAnalytics and GameAnalytics. The first action is logged as ActedFirstTime and
			// remembered in PlayerPrefs and on GameplayManager; later timeouts are logged as
			// SystemActions.
			if(PlayerData.tpId.Equals(GameManager.Instance.player.tpId)){
				
				if(transform.parent.parent.FindChild("GameControl").gameObject.activeSelf){
					transform.parent.parent.FindChild("GameControl").gameObject.SetActive(false);
				}

				if(!transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime){
					PlayerPrefs.SetInt("tp_acted_first_time", 1);
					transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime = true;
					GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen","ActedFirstTime","TimedOut",0);
					GameAnalytics.NewDesignEvent("TableScreen:ActedFirstTime:TimedOut");
				}
				else{
					GameManager.Instance.GoogleAnalytics.LogEvent("System","SystemActions","TimedOut",0);
					GameAnalytics.NewDesignEvent("System:SystemActions:TimedOut");	
				}
			}
			if(!PlayerData.tpId.Equals(GameManager.Instance.player.tpId))
			{
				transform.FindChild("PlayingState/PackState/StateLabel").GetComponent<UILabel>().text = "TIMEOUT";
				transform.FindChild("PlayingState/PackState/StateLabel").gameObject.SetActive(true);
				transform.FindChild("PlayingState/PackState/PackTxtBase").gameObject.SetActive(true);
			}
			transform.FindChild("PlayingState/SeenState").gameObject.SetActive(false);
			transform.FindChild("PlayingState/PackState").gameObject.SetActive(true);
			transform.FindChild("PlayingState/BlindState").gameObject.SetActive(false);
			break;
		case "seen":
			// Other players see CHAAL once played_seen is above 0, and SEEN before that.
			if(!PlayerData.tpId.Equals(GameManager.Instance.player.tpId))
			{
				transform.FindChild("PlayingState/SeenState/StateLabel").gameObject.SetActive(true);
				if(PlayerData.played_seen > 0)
				{
					transform.FindChild("PlayingState/SeenState/StateLabel").GetComponent<UILabel>().text = "CHAAL";
				}
				else
				{
					transform.FindChild("PlayingState/SeenState/StateLabel").GetComponent<UILabel>().text = "SEEN";
				}
				transform.FindChild("PlayingState/SeenState/SeenTxtBase").gameObject.SetActive(true);
			}
			transform.FindChild("PlayingState/SeenState").gameObject.SetActive(true);
			transform.FindChild("PlayingState/PackState").gameObject.SetActive(false);
			transform.FindChild("PlayingState/BlindState").gameObject.SetActive(false);

			// When the player turns seen during their own turn, the seen panel takes over the
			// timer. TimerVal takes the blind timer's fillAmount and the seen timer copies its
			// color. Chaal replaces Blind, and Show or SideShow is offered as the turn data
			// allows.
			if(PlayerData.tpId.Equals(GameManager.Instance.table.turnData.turn_player_id))
			{
				TimerVal = transform.FindChild("PlayingState/BlindState/TimerSprite").GetComponent<UISprite>().fillAmount;
				transform.FindChild("PlayingState/SeenState/SeenEffect").gameObject.SetActive(true);
				transform.FindChild("PlayingState/SeenState/TimerSprite").gameObject.SetActive(true);
				transform.FindChild("PlayingState/SeenState/TimerSprite").GetComponent<TimerCtrl>().UpdateTimerAnim(true);

				transform.FindChild("PlayingState/SeenState/TimerSprite").GetComponent<UISprite>().color = transform.FindChild("PlayingState/BlindState/TimerSprite").GetComponent<UISprite>().color;

				transform.parent.parent.FindChild("GameControl/ChaalBtn").gameObject.SetActive(true);
				transform.parent.parent.FindChild("GameControl/BlindBtn").gameObject.SetActive(false);
				
				if(GameManager.Instance.table.turnData.can_show)
				{
					transform.parent.parent.FindChild("GameControl/ShowBtn").gameObject.SetActive(true);
				}
				else if(GameManager.Instance.table.turnData.can_side_show)
				{
					transform.parent.parent.FindChild("GameControl/SideShowBtn").gameObject.SetActive(true);
					transform.parent.parent.FindChild("GameControl/SideShowBtn/Background").GetComponent<UISprite>().color = SideShowBtnDefaultColor;
				}
				
				UpdateBetSliderCtrl();
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Plays the bomb sound through GameplayManager.
	/// </summary>
	public void OnSpinAnimCompleted(){
		transform.parent.parent.GetComponent<GameplayManager>().PlaySound("bomb");
	}

	/// <summary>
	/// Spawns MovingAnimPrefab under ProfileDetail at a fixed local position. The counter is raised
	/// before the check, so it holds 1 to 4 and returns to 0 on the fifth call: 4 becomes 5, which
	/// resets it to 0.
	/// </summary>
	private void AddSpinChip(){
		if (MovingAnimPrefab != null) {
			MovingAnimCounter++;
			GameObject spinChip = NGUITools.AddChild (transform.FindChild("PlayingState/ProfileDetail").gameObject, MovingAnimPrefab);
			spinChip.transform.localPosition = new Vector3 (-80f, -133f, -108f);
			if (MovingAnimCounter >= 5) {
				MovingAnimCounter = 0;
			}
		}
	}
}
