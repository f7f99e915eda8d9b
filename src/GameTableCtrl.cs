/*
 * Drives the on-screen card table for up to five seats, turning table and player events into seat
 * animations, labels, sounds and dealer chat. The scene has seat children named Player1 to
 * Player5. UpdateTable puts the local player at Player3 and places other players by their seat
 * offset, and seatList collects only the seat objects that have been assigned. Most public
 * handlers find a seat by matching PlayerCtrl.PlayerData.tpId against an id, then hand the work to
 * that seat's PlayerCtrl or to the GameplayManager on the parent object. Table data lives in the
 * GameManager.Instance singleton, which these methods both read and write, and
 * UpdateOnTableStateChange advances the round from table.state. Several steps are chained through
 * Invoke and coroutines with fixed delays, so the game-over sequence of seat update, crown,
 * level-up and state check unfolds over a few seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;

/// <summary>
/// Must sit on an object with an AudioSource and a PotValue child, under a parent that carries
/// GameplayManager, its own AudioSource, and the TopBarCont, TipBtn, GameControl and CrownSprite
/// children that the methods look up by path.
/// </summary>
public class GameTableCtrl : MonoBehaviour {

	/// <summary>
	/// Occupied seat objects in the order they were assigned, not in seat order, so a list index
	/// says nothing about where a seat sits. UpdateTable and UpdateIndividualSeat add entries, and
	/// OnPlayerStandUp and UpdateOnPlayerLeft remove them.
	/// </summary>
	public List<GameObject> seatList = new List<GameObject>();
	/// <summary>
	/// Players who stood up. OnPlayerStandUp adds them and UpdateWatchersOnPlayerLeft removes them;
	/// the badge shows table.watchers_count, not this list's size.
	/// </summary>
	public List<Player> watcherList = new List<Player>();
	/// <summary>
	/// Side-show ids kept between OnSideShowAccept and SideShowWithDelay.
	/// </summary>
	private string requested_by = string.Empty;
	private string requested_to = string.Empty;
	private string win_id = string.Empty;

	/// <summary>
	/// Set when boot collection starts and cleared by the first CardDealingStart or
	/// BootCollectionEnd after it. Because of this flag, the dealing chat, analytics and card
	/// animation run once per round even if both states arrive.
	/// </summary>
	private bool IsCardDealingStart;
	/// <summary>
	/// Total boot for the round, held from the BootCollectionStart state until PlayCountAnimOnBoot
	/// runs 0.5 s later and counts the pot label up by it.
	/// </summary>
	private long BootCollected;

	/// <summary>
	/// Order matters here: UpdateTable fills seatList with the local player and the others before
	/// UpdateOnTableStateChange loops over seatList to apply the current state.
	/// </summary>
	void Start () {
		GameManager.Instance.InitialChipBal = GameManager.Instance.player.chipsBal;
		// Both the counter value and the text are set, so later count-up effects start from the
		// value already shown rather than from zero.
		transform.FindChild("PotValue").GetComponent<TextCountEffect>().currentChips = GameManager.Instance.table.currentPot;
		transform.FindChild("PotValue").GetComponent<UILabel>().text = string.Format("{0:n0}", GameManager.Instance.table.currentPot);

		string str_message = GameManager.Instance.DealerChatMessages.PlayerJoined.Replace("%NAME",GameManager.Instance.player.name);
		transform.parent.GetComponent<GameplayManager>().AddDealerChat(str_message);
		UpdateWatcherCounter();
		UpdateTable();
		UpdateOnTableStateChange();
	}

	/// <summary>
	/// Turns a visual seat number (1 to 5, matching child PlayerN) into a logical seat index. It
	/// walks forward from the selected seat, wrapping from 5 to 1, until it reaches an occupied
	/// seat. It then subtracts the steps taken from that seat's logical index and wraps results of
	/// 0 or below by adding 5. Example: selected 4, Player4 empty, Player5 holds logical seat 2;
	/// the find happens at count 2, so 2 - 1 = 1.
	/// </summary>
	public int GetSeatIndex(int selected_seat)
	{
		int seatindex = 0, count = 0, logicalseat = 0;
		// With no seated players there is nothing to measure from, so the visual number is
		// returned unchanged.
		if(seatList.Count == 0)
		{
			return selected_seat;
		}
		int visualSeat = selected_seat;
		bool found = false;
		Debug.Log("Selecte seat " + selected_seat);
		do 
		{
			// count includes the seat being checked, so count - 1 below is the number of forward
			// steps from the selected seat.
			count ++;
			if(transform.FindChild("Player"+visualSeat.ToString()).GetComponent<PlayerCtrl>().PlayerData != null)
			{
				seatindex = transform.FindChild("Player"+visualSeat.ToString()).GetComponent<PlayerCtrl>().PlayerData.seatIndex;
				found = true;
				break;
			}
			if(found == false)
			{
				visualSeat++;
				if(visualSeat>5)
				{
					visualSeat = 1;
				}
				if(count > 5)
				{
					// prevent from infinity loop if no seat found, break it
					break;
				}
			}
		}while(found == false);

		if(seatindex == 0)
		{
			//Logical seat for single player
			logicalseat = selected_seat;
		}
		logicalseat = seatindex - (count-1);
		// Wrap example: logical seat 1 reached after 3 steps (count 4) gives 1 - 3 = -2, and -2 +
		// 5 = 3.
		if (logicalseat <= 0) 
		{
			logicalseat = 5+logicalseat;
        }
		Debug.Log("Visited seat "+count+" player seat "+seatindex);
		Debug.Log("----- Logical seat "+logicalseat);
		return logicalseat;
	}

	/// <summary>
	/// Sets the draw order of the winner-text particle renderer on every occupied seat, so a caller
	/// can move it in front of or behind other renderers.
	/// </summary>
	public void UpdateWinnerTextDepth(int depth)
	{
		for (int i = 0; i < seatList.Count; i++)
		{
			seatList[i].gameObject.transform.FindChild ("PlayingState/ProfileDetail/WinnerText").GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = depth;
		}
	}

	/// <summary>
	/// Moves the seated player with this id to the watchers: marks them as a watcher, adds them to
	/// watcherList, lets the seat's PlayerCtrl update its view and raises table.watchers_count. An
	/// id with no seat changes nothing.
	/// </summary>
	public void OnPlayerStandUp(string id)
	{
		int index = -1;
		for (int i = 0; i < seatList.Count; i++) 
		{
			if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(id))
			{
				index = i;
				seatList[i].GetComponent<PlayerCtrl>().PlayerData.is_watcher = true;
				watcherList.Add(seatList[i].GetComponent<PlayerCtrl>().PlayerData);
				seatList[i].GetComponent<PlayerCtrl>().OnPlayerStandUp();
				GameManager.Instance.table.watchers_count ++;
				break;
			}
		}
		// The seat leaves seatList only after the loop has ended, so the list is not changed while
		// it is being walked. If the local player stood up, the free seats switch to the sit-here
		// view.
		if(index >= 0)
		{
			if(GameManager.Instance.player.tpId.Equals(id))
			{
				ChangeSeatToStandUp();
			}
			UpdateWatcherCounter();		
			seatList.RemoveAt(index);
		}
	}

	private void UpdateWatcherCounter()
	{
		// The watcher badge shows only for a positive count; the label text is refreshed in both
		// cases.
		if(GameManager.Instance.table.watchers_count <= 0)
		{
			transform.parent.FindChild("TopBarCont/RightAnchor/WatcherHolder").gameObject.SetActive(false);
		}
		else
		{
			transform.parent.FindChild("TopBarCont/RightAnchor/WatcherHolder").gameObject.SetActive(true);
		}
		transform.parent.FindChild("TopBarCont/RightAnchor/WatcherHolder/WatcherCount").GetComponent<UILabel>().text = GameManager.Instance.table.watchers_count.ToString();
	}

	/// <summary>
	/// Runs 1 s after the crown animation. The level-up stars go on Player3 because UpdateTable
	/// puts the local player there, and an idle local player gets none. In both cases the
	/// single-player check is scheduled 2 s later.
	/// </summary>
	public void OnPlayerLevelUp()
	{
		if(GameManager.Instance.player.state == "Idle")
		{
			Debug.Log ("nothing to do");
		}
		else
		{
			StartCoroutine(PlayLevelupAnimation(transform.FindChild("Player3/PlayingState/ProfileDetail").gameObject, 0));
		}
		Invoke("CheckStateOnPlayerLeave", 2.0f);
	}

	//when only single player left on table
	private void CheckStateOnPlayerLeave()
	{
		// Applies only when one player is left after a game has ended. The table goes back to
		// WaitingForPlayers, and the state handler reruns to reset the seats and show the waiting
		// message.
		if(GameManager.Instance.table.players.Count == 1 && GameManager.Instance.table.state == TableStates.GameOver)
		{
			GameManager.Instance.table.state = TableStates.WaitingForPlayers;
			UpdateOnTableStateChange();
		}
	}

	// Tip Dealer Event Succes for All 
	public void OnTipDealerSuccess(string tip_by, string tip_amount)
	{
		// Only the first seat whose id matches gets the popup and the tip trail; a tipper who is
		// not seated produces nothing.
		for (int i = 0; i < seatList.Count; i++) 
		{
			if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(tip_by))
			{
				// Random.Range with int arguments excludes the upper bound, so the index runs from
				// 0 to OnDealerTip.Length - 1.
				int rand = Random.Range(0, GameManager.Instance.DealerChatMessages.OnDealerTip.Length);  // Random Messages added from list
				string str_message = GameManager.Instance.DealerChatMessages.OnDealerTip[rand].Replace("%NAME",seatList[i].GetComponent<PlayerCtrl>().PlayerData.name);
				transform.parent.GetComponent<GameplayManager>().AddTipMsgpopup(str_message);
				Debug.Log("---- OnTipDealerSuccess "+i);
				StartCoroutine(PlayTipAnimation(seatList[i].gameObject.transform.FindChild("PlayingState/ProfileDetail").gameObject, 0));
				break;
			}
		}
	}

	// Called When Sideshow Req DECLINE
	public void OnSideShowDecline(string requested_by, string requested_to)
	{
		// The parameters hide the fields of the same name, so the stored side-show ids are
		// untouched here. The requester's seat is told with true and the target's with false. The
		// target's name goes into the chat and stays empty if the target is not seated.
		string req_to = string.Empty;
		for (int i = 0; i < seatList.Count; i++) 
		{
			if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(requested_by))
			{
				seatList[i].GetComponent<PlayerCtrl>().OnSideShowDecline(true);
			}
			else if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(requested_to))
			{
				req_to = seatList[i].GetComponent<PlayerCtrl>().PlayerData.name;
				seatList[i].GetComponent<PlayerCtrl>().OnSideShowDecline(false);
			}
			else 
			{
				continue;
			}
		}
		string str_message =  GameManager.Instance.DealerChatMessages.SideshowReqDecline.Replace("%NAME1",req_to);
		// The local requester gets the first-person wording of the decline; everyone else gets the
		// general one.
		if(GameManager.Instance.player.tpId.Equals(requested_by))
		{
			str_message = GameManager.Instance.DealerChatMessages.SideshowReqDeclineReqByMe.Replace("%NAME1",req_to);
			transform.parent.GetComponent<GameplayManager>().AddDealerChat(str_message, 0);
		}
		else
		{
			str_message = GameManager.Instance.DealerChatMessages.SideshowReqDecline.Replace("%NAME1",req_to);
			transform.parent.GetComponent<GameplayManager>().AddDealerChat(str_message, 0);
		}
		// The side-show panel is closed whatever the matching found.
		transform.parent.GetComponent<GameplayManager>().RemoveSideShowPanel();
	}

	/// <summary>
	/// Invoked 1.5 s after the accept so both hands are visible before the result. The non-winning
	/// side of the pair is flagged to PlayerCtrl through isLoser.
	/// </summary>
	private void SideShowWithDelay()
	{
		// winner stays empty when win_id matches neither the requester nor the target among the
		// seated players.
		string winner = string.Empty;
		bool isLoser = false;
		for (int i = 0; i < seatList.Count; i++) 
		{
			// Reset for each seat so a loser flag set for one seat does not carry over to the next
			// matching seat.
			isLoser = false;
			if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(requested_by))
			{
				if(requested_by.Equals(win_id))
				{
					winner = seatList[i].GetComponent<PlayerCtrl>().PlayerData.name;
				}
				else
				{
					isLoser = true;
				}
				seatList[i].GetComponent<PlayerCtrl>().OnSideShowAccept(true, isLoser);
			}
			else if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(requested_to))
			{
				if(requested_to.Equals(win_id))
				{
					winner = seatList[i].GetComponent<PlayerCtrl>().PlayerData.name;
				}
				else
				{
					isLoser = true;
				}
				seatList[i].GetComponent<PlayerCtrl>().OnSideShowAccept(false, isLoser);
			}
			else
			{
				 // Not of these player
			}
		}
		string str_message =  GameManager.Instance.DealerChatMessages.SideshowReqAccept.Replace("%NAME1",winner);
		// This stays true only when no seated player matches win_id. The dealer chat line is
		// posted only in that case, and a seated winner gets the seat win animation instead.
		bool winnerNotSeated = true;
		// The winner is searched across all seats, not only the two side-show players.
		for (int i = 0; i < seatList.Count; i++) 
		{
			if(win_id.Equals(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId))
			{
				seatList[i].GetComponent<PlayerCtrl>().AddSideShowWinAnimation();
				winnerNotSeated = false;
				break;
			}
		}
		if(winnerNotSeated)
		{
			transform.parent.GetComponent<GameplayManager>().AddDealerChat(str_message);
		}
	}

	// Called when Sideshow wins
	public void OnSideShowAccept(string requestedBy, string requestedTo, string winId)
	{
		// Stored in fields because a method started by Invoke takes no arguments. A second accept
		// within 1.5 s overwrites them, and both delayed calls then read the newer ids.
		requested_by = requestedBy;
		requested_to = requestedTo;
		win_id = winId;
		//display card first for 1.5 secs
		Invoke("SideShowWithDelay",1.5f);
	}

	// Called When Sideshow Req SEND
	public void OnSideShowRequest(string requested_by, string requested_to, string time_remain, bool is_bomb)
	{
		string req_by = string.Empty;
		string req_to = string.Empty;
		// A bomb request only plays effects and returns early, with no chat, sound or accept
		// panel. An ordinary request marks both seats, plays a sound, posts chat and may open the
		// accept panel.
		if(is_bomb)
		{
			// To Manage Allin bomb 
			bool isBombValid = true;
			// isBombValid turns false only when the local player is the requester. In that case
			// the bomb is spent and the effects are played in the inner loop, so the second loop
			// below is skipped.
			for (int i = 0; i < seatList.Count; i++) 
			{
				if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(requested_by))
				{
					if(requested_by.Equals(GameManager.Instance.player.tpId))
					{
						isBombValid = false;
						// Only the requesting client lowers its own bomb count and updates its
						// button label.
						GameManager.Instance.player.bomb_count -= 1;	// reduce the curren player bomb count
						transform.parent.FindChild("GameControl/BombBtn/Count").GetComponent<UILabel>().text = GameManager.Instance.player.bomb_count.ToString();	
						for (int j = 0; j < seatList.Count; j++) 
						{
							if(seatList[j].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(requested_to))
							{
								// The chip-spin object is chosen by the target's seat name but
								// shown on the requester's seat (index i). Targets on other seats
								// get only the blast.
								if(seatList[j].name.Equals("Player1"))
								{
									seatList[i].gameObject.transform.FindChild("PlayingState/ProfileDetail/ChipSpinAnim_01").gameObject.SetActive(true);
									
								}
								else if(seatList[j].name.Equals("Player2"))
								{
									seatList[i].gameObject.transform.FindChild("PlayingState/ProfileDetail/ChipSpinAnim_2").gameObject.SetActive(true);
								}
								else if(seatList[j].name.Equals("Player5"))
								{
									seatList[i].gameObject.transform.FindChild("PlayingState/ProfileDetail/ChipSpinAnim_5").gameObject.SetActive(true);
								}
								// Turning the blast off before on re-enables it even when it is
								// still active from an earlier bomb, so whatever starts on enable
								// starts again.
								seatList[j].gameObject.transform.FindChild("PlayingState/ProfileDetail/grenade blast").gameObject.SetActive(false);
								seatList[j].gameObject.transform.FindChild("PlayingState/ProfileDetail/grenade blast").gameObject.SetActive(true);
								break;
							}
						}
						break;

					}
				}
			}
			// A bomb from another player, or from a requester who is not seated, shows only the
			// blast on the target's seat.
			if(isBombValid)
			{
					for (int j = 0; j < seatList.Count; j++) 
					{
						if(seatList[j].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(requested_to))
						{
							seatList[j].gameObject.transform.FindChild("PlayingState/ProfileDetail/grenade blast").gameObject.SetActive(false);
							seatList[j].gameObject.transform.FindChild("PlayingState/ProfileDetail/grenade blast").gameObject.SetActive(true);
							break;
						}
					}
			}
			return;
		}
		// Animate users on received sideshow request
		for (int i = 0; i < seatList.Count; i++) 
		{
			// Seats other than the two named players are left as they are.
			if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(requested_by))
			{
				req_by = seatList[i].GetComponent<PlayerCtrl>().PlayerData.name;
				seatList[i].GetComponent<PlayerCtrl>().OnSideShowRequest(true);
			}
			else if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(requested_to))
			{
				req_to = seatList[i].GetComponent<PlayerCtrl>().PlayerData.name;
				seatList[i].GetComponent<PlayerCtrl>().OnSideShowRequest(false);
			}
		}
		transform.parent.GetComponent<GameplayManager>().PlaySound("side_show");
		// %NAME1 is the requester and %NAME2 the target; a player who is not seated leaves an
		// empty name.
		string str_message =  GameManager.Instance.DealerChatMessages.SideshowRequest.Replace("%NAME1",req_by);
		str_message = str_message.Replace("%NAME2",req_to);
		transform.parent.GetComponent<GameplayManager>().AddDealerChat(str_message);
		//Show Accept Decline button to the player on which side show panel is open
		if(requested_to.Equals(GameManager.Instance.player.tpId))
		{
			transform.parent.GetComponent<GameplayManager>().AddSideShowPanel(requested_by,requested_to,str_message);
		}
	}

	public void ShowCardOnSideShow(string pId)
	{
		// Reveals the cards of the first seat matching the id; the audio stop below runs even when
		// no seat matches.
		for (int i = 0; i < seatList.Count; i++) 
		{
			if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(pId))
			{
				seatList[i].GetComponent<PlayerCtrl>().ShowFrontCardsOnSideShow();
				break;
			}
		}

		//For counter finished audio stop ("Timer_v1")
		 if(GetComponent<AudioSource>().clip != null)
		{
			GetComponent<AudioSource>().Stop();
		}
		//for root game object
		 if(transform.parent.GetComponent<AudioSource>().clip != null)
		{
			transform.parent.GetComponent<AudioSource>().Stop();
		}
	}

	/// <summary>
	/// For the seat that looked at its cards: hides its see button and shows its front cards. On
	/// that seat's own turn, its chip label moves to the turn's min_bet by adding the difference;
	/// for example, min_bet 200 with 100 shown adds 100.
	/// </summary>
	public void UpdateOnSeeCards(string pId)
	{
		for (int i = 0; i < seatList.Count; i++) 
		{
			if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(pId))
			{
				//hide see btn
				seatList[i].transform.FindChild("PlayingState/BlindState/SeeCardBtn").gameObject.SetActive(false);
				if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(GameManager.Instance.table.turnData.turn_player_id))
				{
					long betDiff = GameManager.Instance.table.turnData.min_bet - seatList[i].transform.FindChild("PlayingState/ProfileDetail/ChipsVal").GetComponent<TextCountEffect>().currentChips;
					seatList[i].transform.FindChild("PlayingState/ProfileDetail/ChipsVal").GetComponent<TextCountEffect>().AddChips(betDiff);
				}
				seatList[i].GetComponent<PlayerCtrl>().ShowFrontCards();
				break;
			}
		}
		// Play Reveal Sound 
		if(pId.Equals(GameManager.Instance.player.tpId))
		{
			// Only the local player hears the reveal sound, 1 s later, through a method without
			// arguments so that Invoke can call it.
			Invoke("PlayRevealSound", 1.0f);
		}
	}

	void PlayRevealSound()
	{
		transform.parent.GetComponent<GameplayManager>().PlaySound("reveal");
	}

	/// <summary>
	/// Shows card backs on every seat whose player is in the round; seats in state Idle are
	/// skipped.
	/// </summary>
	public void UpdateCardsOnTable()
	{
		for (int i = 0; i < seatList.Count; i++) 
		{
			if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.state.Equals("Idle"))
			{
				continue;
			}
			seatList[i].GetComponent<PlayerCtrl>().ShowBackCards();
		}
	}

	/// <summary>
	/// After a game ends, only the top bar is refreshed and the pot label is left alone. Otherwise
	/// the pot label counts by the gap between the real pot and what it shows: a pot of 500 with
	/// 300 shown adds 200.
	/// </summary>
	public void UpdateTableDetail()
	{
		if(GameManager.Instance.table.state == TableStates.GameOver)
		{
			transform.parent.GetComponent<GameplayManager>().UpdateTopBarDetail();
			return;
		}
		long potDiff = GameManager.Instance.table.currentPot - transform.FindChild("PotValue").GetComponent<TextCountEffect>().currentChips;
		transform.FindChild("PotValue").GetComponent<TextCountEffect>().AddChips(potDiff);
		transform.parent.GetComponent<GameplayManager>().UpdateTopBarDetail();
	}

	public void UpdateStateOnSeeCard(string id)
	{
		// Plays the see-card sound and switches the view of the first seat with this id; an
		// unknown id plays nothing.
		for (int i = 0; i < seatList.Count; i++) 
		{
			if(id.Equals(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId))
			{
				transform.parent.GetComponent<GameplayManager>().PlaySound("see_card");
				seatList[i].GetComponent<PlayerCtrl>().ToggleState();
				break;
			}
		}
	}

	//When user see the card while on turn
	public void UpdateOnPlayerStateChange()
	{
		// Every seat re-reads its own state, not only the one that changed.
		for (int i = 0; i < seatList.Count; i++) 
		{
			seatList[i].GetComponent<PlayerCtrl>().ToggleState();
		}
	}

	//calls on turn change
	public void UpdateOnTurnChange()
	{

		// Update tip toolTip popup
		if(GameManager.Instance.IsNewUser && GameManager.Instance.player.tpId.Equals(GameManager.Instance.table.turnData.turn_player_id) && GameManager.Instance.PlayerGameCounter == 1)
		{
			// The tip tooltip is shown only to a new user, on their own turn, in their first game
			// (PlayerGameCounter equal to 1).
			transform.parent.GetComponent<GameplayManager>().AddToolTipPopup();
		}

		// Only a playing clip named Timer_V1 on the parent is stopped; other sounds on the parent
		// keep playing.
		if(transform.parent.GetComponent<AudioSource>().clip != null && transform.parent.GetComponent<AudioSource>().clip.name.Equals("Timer_V1") && transform.parent.GetComponent<AudioSource>().isPlaying)
		{
			transform.parent.GetComponent<AudioSource>().Stop();
		}
		for (int i = 0; i < seatList.Count; i++) 
		{
			// The player whose last turn timed out is set to TimedOut and skipped, so their seat
			// gets no turn toggle this time. UpdateOnRoundOver toggles TimedOut seats again when
			// the game ends.
			if(GameManager.Instance.table.turnData.last_turn_timedout && seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(GameManager.Instance.table.turnData.last_turn_id))
			{
				seatList[i].GetComponent<PlayerCtrl>().PlayerData.state = "TimedOut";
				seatList[i].GetComponent<PlayerCtrl>().ToggleState();
				//update state to "timedout" - clock bg
				continue;
			}
			//play animation on turn start
			if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(GameManager.Instance.table.turnData.turn_player_id))
			{
				seatList[i].GetComponent<PlayerCtrl>().ToogleOnTurn(true);
				
			}
			else
			{
				seatList[i].GetComponent<PlayerCtrl>().ToogleOnTurn(false);
			}
		}

		// Balance warning: above four times last_bet, the balance label is plain white; at or
		// below it, the color tween runs. Example: last_bet 100 gives 400, so a balance of 400
		// triggers the tween and 401 does not.
		if(GameManager.Instance.player.chipsBal > GameManager.Instance.table.turnData.last_bet * 4)
		{
			transform.parent.FindChild("TopBarCont/CenterAnchor/ChipsDetail/Balance").GetComponent<TweenColor>().enabled = false;
			transform.parent.FindChild("TopBarCont/CenterAnchor/ChipsDetail/Balance").GetComponent<UILabel>().color = Color.white;
		}
		else
		{
			// The tween is enabled only if it is off, so a tween that is already running is not
			// touched.
			if(!transform.parent.FindChild("TopBarCont/CenterAnchor/ChipsDetail/Balance").GetComponent<TweenColor>().enabled)
			{
				transform.parent.FindChild("TopBarCont/CenterAnchor/ChipsDetail/Balance").GetComponent<TweenColor>().enabled = true;
			}
		}
	}

	// called when bet is placed
	public void UpdatePlayerLastBet()
	{
		// Acts only on the player of the previous turn. All-in shows ALL-IN; otherwise a seen
		// player counts one more seen bet and shows CHAAL, while a blind player's label is not
		// changed. The local player's own label text is left as is in both cases.
		for (int i = 0; i < seatList.Count; i++) 
		{
			if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(GameManager.Instance.table.turnData.previous_turn.player_id))
			{
				if(GameManager.Instance.table.turnData.previous_turn.player_state == "AllIn")
				{
					if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(GameManager.Instance.player.tpId))
					{
						Debug.Log("** Allin player");
					}
					else
					{
						seatList[i].transform.FindChild("PlayingState/SeenState/StateLabel").GetComponent<UILabel>().text = "ALL-IN";
						seatList[i].transform.FindChild("PlayingState/SeenState/AllInTxtBase").gameObject.SetActive(true);
						seatList[i].transform.FindChild("PlayingState/SeenState/SeenTxtBase").gameObject.SetActive(false);
					}
				}
				else
				{
					if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.isSeen)
					{
						// played_seen rises for every seen bet, the local player's included; only
						// the label update is skipped for them.
						seatList[i].GetComponent<PlayerCtrl>().PlayerData.played_seen ++;
						if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(GameManager.Instance.player.tpId))
						{
							Debug.Log("** seen player");
						}
						else
						{
							seatList[i].transform.FindChild("PlayingState/SeenState/StateLabel").GetComponent<UILabel>().text = "CHAAL";
							seatList[i].transform.FindChild("PlayingState/SeenState/AllInTxtBase").gameObject.SetActive(false);
							seatList[i].transform.FindChild("PlayingState/SeenState/SeenTxtBase").gameObject.SetActive(true);
						}
					}
				}

				//FOR BLIND PLAYER updatre chal amount
				if(seatList[i].transform.FindChild("PlayingState/ProfileDetail/ChipsVal").GetComponent<TextCountEffect>().currentChips < GameManager.Instance.table.turnData.previous_turn.last_bet)
				{
					// The chip label is only raised, never lowered: with last_bet 200 and 150
					// shown it adds 50, and with 250 shown nothing changes.
					long betDiff = GameManager.Instance.table.turnData.previous_turn.last_bet - seatList[i].transform.FindChild("PlayingState/ProfileDetail/ChipsVal").GetComponent<TextCountEffect>().currentChips;
					seatList[i].transform.FindChild("PlayingState/ProfileDetail/ChipsVal").GetComponent<TextCountEffect>().AddChips(betDiff);
				}
			}
		}
	}

	public void PlayChaalAnim(string seatName)
	{
		// seatName must be a seat child name such as Player4; with a delay of 0, the bet animation
		// is added at once.
		StartCoroutine(PlayChaalAnimation(transform.FindChild(seatName).gameObject.transform.FindChild("PlayingState/ProfileDetail").gameObject, 0));
	}

	/// <summary>
	/// Main round driver: each call reads table.state and does that state's work, after refreshing
	/// the watcher badge. CardDealingEnd and states not listed do nothing.
	/// </summary>
	public void UpdateOnTableStateChange(bool eventOnPlayerJoin = false)
	{
		UpdateWatcherCounter();

		switch(GameManager.Instance.table.state)
		{
			//Idle State
			case TableStates.WaitingForPlayers:
			{
				for (int i = 0; i < seatList.Count; i++) 
				{
					// Resets every seat for a new round and shows the waiting message in the
					// side-show panel.
					seatList[i].GetComponent<PlayerCtrl>().OnNewRoundStart();
				}
				transform.parent.GetComponent<GameplayManager>().AddSideShowPanelForMsg(GameManager.Instance.DealerChatMessages.WaitingForPlayer);
				break;
			}
			//update title as game will be start in 5 sec
			case TableStates.RoundCountDownStart:
			{	Debug.Log("**RoundCountDownStart");

				transform.parent.GetComponent<GameplayManager>().AddCountDownAnimation();
				// Set to -1 here and at game over; each TurnInProgress raises it by one, so the
				// first turn of a round brings it to 0.
				transform.parent.GetComponent<GameplayManager>().CanShowSeeBtn = -1;
				GameManager.Instance.GoogleAnalytics.LogEvent("System", "SystemActions", "HandStarted", 0);
				GameAnalytics.NewDesignEvent("System:SystemActions:HandStarted");

				transform.parent.GetComponent<GameplayManager>().RemoveSideShowPanel();
				OnNewRoundStart();
				transform.parent.GetComponent<GameplayManager>().AddDealerChat(GameManager.Instance.DealerChatMessages.GameResolved,GameManager.Instance.table.roundStartsIn);
				break;
			}
			//update title to "collecting boot"
			case TableStates.BootCollectionStart:
			{
				transform.parent.GetComponent<GameplayManager>().RemoveCountDownAnimation();
				
				GameManager.Instance.table.all_packed = false;
				
				transform.parent.GetComponent<GameplayManager>().RemoveInGameAchievementPopup();
				IsCardDealingStart = true;
				transform.parent.GetComponent<GameplayManager>().AddDealerChat(GameManager.Instance.DealerChatMessages.CollectingBoot);
				{
					float delayTimer = 0;
					// The pot is rebuilt from zero: each PlayBootAnimation adds one bootAmount to
					// currentPot, so the pot ends at the boot times the number of non-Idle seats.
					GameManager.Instance.table.currentPot = 0;
					BootCollected = 0;
					// BootCollected counts the Active players in table.players, not the seats. A
					// boot of 100 with 3 Active players gives 300, which the pot label counts up
					// to 0.5 s later.
					for (int i = 0; i < GameManager.Instance.table.players.Count; i++) 
					{
						if(GameManager.Instance.table.players[i].state.Equals("Active"))
						{
							BootCollected += GameManager.Instance.table.bootAmount;
						}
					}

					for (int i = 0; i < seatList.Count; i++) 
					{
						if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.state.Equals("Idle"))
						{
							continue;
						}
						// delayTimer stays 0 here, so all boot animations are started together.
						StartCoroutine(PlayBootAnimation(seatList[i].gameObject.transform.FindChild("PlayingState/ProfileDetail").gameObject, delayTimer));
					}
					Invoke("PlayCountAnimOnBoot",0.5f);
				}
				break;
			}
			//update title to card dealing 
			case TableStates.CardDealingStart:
			case TableStates.BootCollectionEnd:
			{
				
				// Both states share this body; the flag makes whichever arrives second do nothing.
				if(IsCardDealingStart)
				{
					GameManager.Instance.GoogleAnalytics.LogEvent("System", "SystemActions", "BootCollected", 0);
					GameAnalytics.NewDesignEvent("System:SystemActions:BootCollected");
					IsCardDealingStart = false;
					transform.parent.GetComponent<GameplayManager>().AddDealerChat(GameManager.Instance.DealerChatMessages.CardsDistributing,GameManager.Instance.table.roundStartsIn);
					//starts cards distribution animation
					transform.parent.GetComponent<GameplayManager>().AddCardDistributionAnim();
					GameManager.Instance.GoogleAnalytics.LogEvent("System", "SystemActions", "CardDealt", 0);
					GameAnalytics.NewDesignEvent("System:SystemActions:CardDealt");
				}
				break;
			}
			case TableStates.CardDealingEnd:
			{
				break;
			}
			case TableStates.TurnInProgress:
			{
				// The tip button is shown for the turn phase and hidden again at game over.
				transform.parent.GetComponent<GameplayManager>().CanShowSeeBtn ++;
				transform.parent.FindChild ("TipBtn").gameObject.SetActive (true);
				OnGameTrunStart();
				break;
			}
			case TableStates.GameOver:
			{
				transform.parent.GetComponent<GameplayManager>().CanShowSeeBtn = -1;
				transform.parent.FindChild ("TipBtn").gameObject.SetActive (false);
				// Sends the local chip balance as a OneSignal tag each time a game ends.
				OneSignal.SendTag("user_chips_balance", GameManager.Instance.player.chipsBal.ToString());
				//highlight winner seat
				UpdateOnRoundOver();
				break;
			}	
			
			default:
			{
				break;
			}
		}
	}

	void PlayCountAnimOnBoot()
	{
		// Restarts the pot count from 0 up to BootCollected, then clears BootCollected so a later
		// call adds nothing.
		transform.FindChild("PotValue").GetComponent<TextCountEffect>().currentChips = 0;
		transform.FindChild("PotValue").GetComponent<TextCountEffect>().AddChips(BootCollected);
		BootCollected = 0;
	}

	void OnNewRoundStart()
	{
		// Snaps the pot label to table.currentPot without counting, so the TextCountEffect value
		// and the text agree again after the game-over "0".
		transform.FindChild("PotValue").GetComponent<TextCountEffect>().currentChips = GameManager.Instance.table.currentPot;
		transform.FindChild("PotValue").GetComponent<UILabel>().text = string.Format("{0:n0}", GameManager.Instance.table.currentPot);
		//Remove Hukam Animation for new round
		if(GameManager.Instance.table.variation == "Hukam")
		{
			transform.parent.GetComponent<GameplayManager>().RemoveHukamCardAnimation();
		}
		
		if(transform.parent.GetComponent<GameplayManager>().LevelUpAnim != null)
		{
			// The level-up object held by GameplayManager is destroyed here so it does not remain
			// on screen into the new round.
			Destroy(transform.parent.GetComponent<GameplayManager>().LevelUpAnim);
		}
		for (int i = 0; i < seatList.Count; i++) 
		{
			//reset player's all card images to Back Images
			seatList[i].GetComponent<PlayerCtrl>().OnNewRoundStart();
		}
	}

	void UpdateOnRoundOver()
	{
		// A played hand is counted and HandOver logged only when the local player took part, that
		// is, when their state is not Idle.
		if(GameManager.Instance.player.state.Equals("Idle"))
		{

		}
		else
		{
			GameManager.Instance.player.handsPlayed ++;
			GameManager.Instance.GoogleAnalytics.LogEvent("System", "SystemActions", "HandOver", 0);
			GameAnalytics.NewDesignEvent("System:SystemActions:HandOver");
		}
		for (int i = 0; i < seatList.Count; i++) 
		{
			// TimedOut seats are toggled back before each seat applies its end-of-turn update; the
			// crown animation follows 1 s later.
			if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.state.Equals("TimedOut"))
			{
				seatList[i].GetComponent<PlayerCtrl>().ToggleState();
			}
			seatList[i].GetComponent<PlayerCtrl>().UpdateSeatOnTurnOver();
		}
		Invoke("PlayGameOverCrownAnim", 1.0f);
	}

	void PlayGameOverCrownAnim()
	{
		string temp_last_winner_seat = string.Empty;
		string temp_winner_seat = string.Empty;
		string temp_pre_crown_seat = string.Empty;
		string temp_cur_crown_seat = string.Empty;
		// Finds the seat names of the previous crown, the current crown, the winner and the last
		// round winner by id. The winner's seat starts its win-collect trail after 3 s, with the
		// win sound only for a local winner.
		for (int i = 0; i < seatList.Count; i++) 
		{
			if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(GameManager.Instance.table.gameOverData.previous_crown))
			{
				temp_pre_crown_seat = seatList[i].name;
			}
			if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(GameManager.Instance.table.gameOverData.current_crown))
			{
				temp_cur_crown_seat = seatList[i].name;
			}
			if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(GameManager.Instance.table.gameOverData.winner_id))
			{
				temp_winner_seat = seatList[i].name;
				StartCoroutine(PlayCollectWinAnimation(seatList[i].gameObject.transform.FindChild("PlayingState/ProfileDetail").gameObject, 3.0f));
				if(GameManager.Instance.table.gameOverData.winner_id.Equals(GameManager.Instance.player.tpId))
				{
					transform.parent.GetComponent<GameplayManager>().PlaySound("win");
				}
			}
			else if(seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(GameManager.Instance.table.gameOverData.last_round_winner))
			{
				// A last round winner who is also the current winner is caught by the branch
				// above, so this name is set only for a different player.
				temp_last_winner_seat = seatList[i].name;
			}
		}
		// Empty names fall back: the last winner to the winner's seat, and the previous crown to
		// the current crown's seat. With no previous crown seated, the crown animates from and to
		// the same seat.
		if(temp_last_winner_seat.Length < 1)
		{
			temp_last_winner_seat = temp_winner_seat;
		}
		if(temp_pre_crown_seat.Length < 1)
		{
			temp_pre_crown_seat = temp_cur_crown_seat;
		}
		transform.parent.FindChild("CrownSprite").gameObject.SetActive(true);
		transform.parent.FindChild("CrownSprite").GetComponent<CrownAnimCtrl>().PlayCrownAnim(temp_pre_crown_seat, temp_cur_crown_seat);
		// Level-up follows 1 s later, and it in turn schedules the single-player check.
		Invoke("OnPlayerLevelUp", 1.0f);
	}


	// Turn start event
	void OnGameTrunStart()
	{
		for (int i = 0; i < seatList.Count; i++) 
		{
			// Tells each seated player's PlayerCtrl that a turn phase has begun.
			seatList[i].GetComponent<PlayerCtrl>().GameTurnStart();
		}
	}

	IEnumerator PlayLevelupAnimation(GameObject seatObj, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		// Adds the level-up star prefab under the seat once the delay has passed.
		NGUITools.AddChild(seatObj, transform.parent.GetComponent<GameplayManager>().LevelUpStarAnimPrefab);
	}

	IEnumerator PlayBootAnimation(GameObject seatObj, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		// Runs once per paying seat: starts a chip trail with both trail flags false, adds one
		// boot to table.currentPot, and shows the boot as the seat's bet by resetting its chip
		// label to 0 and counting up.
		GameObject trail = NGUITools.AddChild(seatObj, transform.parent.GetComponent<GameplayManager>().TrailAnimPrefab);
		trail.GetComponent<TrailChipAnimCtrl>().ForTip = false;
		trail.GetComponent<TrailChipAnimCtrl>().ForWin = false;
		GameManager.Instance.table.currentPot += GameManager.Instance.table.bootAmount;
		seatObj.transform.FindChild("ChipsVal").GetComponent<TextCountEffect>().currentChips = 0;
		seatObj.transform.FindChild("ChipsVal").GetComponent<TextCountEffect>().AddChips(GameManager.Instance.table.bootAmount);
		transform.parent.GetComponent<GameplayManager>().UpdateTopBarDetail();
	}

	IEnumerator PlayChaalAnimation(GameObject seatObj, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		NGUITools.AddChild(seatObj, transform.parent.GetComponent<GameplayManager>().BetAnimPrefab);
		// The top bar is refreshed right after the bet animation is added.
		transform.parent.GetComponent<GameplayManager>().UpdateTopBarDetail();
	}

	IEnumerator PlayTipAnimation(GameObject seatObj, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		GameObject trail = NGUITools.AddChild(seatObj, transform.parent.GetComponent<GameplayManager>().TrailAnimPrefab);
		// The trail is flagged as a tip, not a win.
		trail.GetComponent<TrailChipAnimCtrl>().ForTip = true;
		trail.GetComponent<TrailChipAnimCtrl>().ForWin = false;
	}

	IEnumerator PlayCollectWinAnimation(GameObject seatObj, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		// After the delay: a win trail on the winner's seat, a table detail refresh, then the pot
		// label text set to "0" directly. Its TextCountEffect value is not touched here;
		// OnNewRoundStart resyncs it.
		GameObject trail = NGUITools.AddChild(seatObj, transform.parent.GetComponent<GameplayManager>().TrailAnimPrefab);
		trail.GetComponent<TrailChipAnimCtrl>().ForWin = true;
		trail.GetComponent<TrailChipAnimCtrl>().ForTip = false;
		UpdateTableDetail();
		transform.FindChild("PotValue").GetComponent<UILabel>().text = "0";
	}

	public string GetVisibleSeatName(string pId)
	{
		// Maps a player id to the seat child name, such as Player2; returns null when the player
		// is not seated.
		for (int i = 0; i < seatList.Count; i++) 
		{ 
            if (seatList[i].gameObject.GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(pId))
            {
				return seatList[i].gameObject.name;
			}
        }
		return null;
	}

	private void UpdateWatchersOnPlayerLeft(string pId)
	{
		// Refreshes the badge from watchers_count, which this method does not change, then removes
		// the first watcher with this id. An unknown id leaves the list as it is.
		UpdateWatcherCounter();
		int index = -1;
		for (int i = 0; i < watcherList.Count; i++) 
		{
			if(watcherList[i].tpId.Equals(pId))
			{
				index = i;
				break;
			}
		}
		if(index >= 0)
		{
			watcherList.RemoveAt(index);
		}
	}

	public void UpdateOnPlayerLeft(string pId, bool became_watcher)
	{
		// A player who leaves for good is dropped from watcherList too, while one who only became
		// a watcher keeps their entry. An id with no seat stops after the watcher step.
		if(!became_watcher)
		{
			UpdateWatchersOnPlayerLeft(pId);
		}
		int index = -1;
		for (int i = 0; i < seatList.Count; i++) 
		{
			if(seatList[i].gameObject.GetComponent<PlayerCtrl>().PlayerData.tpId.Equals(pId))
			{
				index = i;
				break;
			}
		}
		if(index < 0)
		{
			return;
		}
		// The seat is freed through PlayerCtrl before its object leaves seatList.
		seatList[index].gameObject.GetComponent<PlayerCtrl>().DeassignSeatToPlayer();
		seatList.RemoveAt(index);
	}

	public void ChangeSeatToStandUp()
	{
		// Checks all five seat children, not seatList, and turns every seat without PlayerData
		// into a sit-here spot.
		for (int i = 1; i <= 5; i++) 
		{
			if(transform.FindChild("Player"+i.ToString()).GetComponent<PlayerCtrl>().PlayerData == null)
			{
				transform.FindChild("Player"+i.ToString()+"/EmptyState").gameObject.SetActive(false);
       		    transform.FindChild("Player"+i.ToString()+"/SitHereState").gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// //If reconnect / second player's Join
	/// </summary>
	/// <param name="player">Player Object.</param>
    /// <param name="seatIndex">Selected Seat Index.</param>
	public void UpdateIndividualSeat(Player player, int seatIndex)
	{
		// Places a newly joined or reconnected player on a seat object by offset from a reference
		// seat, wrapping after 5. One seat ahead goes to Player4, two to Player5, three to Player1
		// and four to Player2. Example: reference 4 and seatIndex 2 is three ahead (5, 1, 2), so
		// Player1.
		if(GameManager.Instance.player.is_watcher)
		{
			// When the local player is watching, the reference is player.seatIndex, the joining
			// player's own seat, rather than the local seat, and an offset of 0 goes to Player3.
			int referenceSeat = player.seatIndex;
			if(referenceSeat == 1)
			{
				if(seatIndex == 2)
				{
					transform.FindChild("Player4").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player4").gameObject);
				}
				
				if(seatIndex == 3)
				{
					transform.FindChild("Player5").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player5").gameObject);
				}
				if(seatIndex == 4)
				{
					transform.FindChild("Player1").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player1").gameObject);
				}
				if(seatIndex == 5)
				{
					transform.FindChild("Player2").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player2").gameObject);
				}
				if(seatIndex == 1)
				{
					transform.FindChild("Player3").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player3").gameObject);
				}
			}
			else if(referenceSeat == 2)
			{
				if(seatIndex == 3)
				{
					transform.FindChild("Player4").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player4").gameObject);
				}
				if(seatIndex == 4)
				{
					transform.FindChild("Player5").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player5").gameObject);
				}
				if(seatIndex == 5)
				{
					transform.FindChild("Player1").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player1").gameObject);
				}
				if(seatIndex == 1)
				{
					transform.FindChild("Player2").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player2").gameObject);
				}
				if(seatIndex == 2)
				{
					transform.FindChild("Player3").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player3").gameObject);
				}
			}
			else if(referenceSeat == 3)
			{
				if(seatIndex == 4)
				{
					transform.FindChild("Player4").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player4").gameObject);
				}
				if(seatIndex == 5)
				{
					transform.FindChild("Player5").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player5").gameObject);
				}
				if(seatIndex == 1)
				{
					transform.FindChild("Player1").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player1").gameObject);
				}
				if(seatIndex == 2)
				{
					transform.FindChild("Player2").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player2").gameObject);
				}
				if(seatIndex == 3)
				{
					transform.FindChild("Player3").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player3").gameObject);
				}
			}
			else if(referenceSeat == 4)
			{
				if(seatIndex == 5)
				{
					transform.FindChild("Player4").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player4").gameObject);
				}
				if(seatIndex == 1)
				{
					transform.FindChild("Player5").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player5").gameObject);
				}
				if(seatIndex == 2)
				{
					transform.FindChild("Player1").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player1").gameObject);
				}
				if(seatIndex == 3)
				{
					transform.FindChild("Player2").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player2").gameObject);
				}
				if(seatIndex == 4)
				{
					transform.FindChild("Player3").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player3").gameObject);
				}
			}
			else if(referenceSeat == 5)
			{
				if(seatIndex == 1)
				{
					transform.FindChild("Player4").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player4").gameObject);
				}
				if(seatIndex == 2)
				{
					transform.FindChild("Player5").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player5").gameObject);
				}
				if(seatIndex == 3)
				{
					transform.FindChild("Player1").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player1").gameObject);
				}
				if(seatIndex == 4)
				{
					transform.FindChild("Player2").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player2").gameObject);
				}
				if(seatIndex == 5)
				{
					transform.FindChild("Player3").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
					seatList.Add(transform.FindChild("Player3").gameObject);
				}
			}



			return;
		}

		// A seated local player is the reference and already fills Player3, so a seatIndex equal
		// to the local seat adds nothing, and neither do values outside 1 to 5.
		if(GameManager.Instance.player.seatIndex == 1)
		{
			if(seatIndex == 2)
			{
				transform.FindChild("Player4").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player4").gameObject);
			}
			
			if(seatIndex == 3)
			{
				transform.FindChild("Player5").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player5").gameObject);
			}
			if(seatIndex == 4)
			{
				transform.FindChild("Player1").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player1").gameObject);
			}
			if(seatIndex == 5)
			{
				transform.FindChild("Player2").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player2").gameObject);
			}
		}
		else if(GameManager.Instance.player.seatIndex == 2)
		{
			if(seatIndex == 3)
			{
				transform.FindChild("Player4").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player4").gameObject);
			}
			if(seatIndex == 4)
			{
				transform.FindChild("Player5").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player5").gameObject);
			}
			if(seatIndex == 5)
			{
				transform.FindChild("Player1").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player1").gameObject);
			}
			if(seatIndex == 1)
			{
				transform.FindChild("Player2").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player2").gameObject);
			}
		}
		else if(GameManager.Instance.player.seatIndex == 3)
		{
			if(seatIndex == 4)
			{
				transform.FindChild("Player4").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player4").gameObject);
			}
			if(seatIndex == 5)
			{
				transform.FindChild("Player5").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player5").gameObject);
			}
			if(seatIndex == 1)
			{
				transform.FindChild("Player1").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player1").gameObject);
			}
			if(seatIndex == 2)
			{
				transform.FindChild("Player2").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player2").gameObject);
			}
		}
		else if(GameManager.Instance.player.seatIndex == 4)
		{
			if(seatIndex == 5)
			{
				transform.FindChild("Player4").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player4").gameObject);
			}
			if(seatIndex == 1)
			{
				transform.FindChild("Player5").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player5").gameObject);
			}
			if(seatIndex == 2)
			{
				transform.FindChild("Player1").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player1").gameObject);
			}
			if(seatIndex == 3)
			{
				transform.FindChild("Player2").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player2").gameObject);
			}
		}
		else if(GameManager.Instance.player.seatIndex == 5)
		{
			if(seatIndex == 1)
			{
				transform.FindChild("Player4").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player4").gameObject);
			}
			if(seatIndex == 2)
			{
				transform.FindChild("Player5").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player5").gameObject);
			}
			if(seatIndex == 3)
			{
				transform.FindChild("Player1").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player1").gameObject);
			}
			if(seatIndex == 4)
			{
				transform.FindChild("Player2").GetComponent<PlayerCtrl>().AssignSeatToPlayer(player);
				seatList.Add(transform.FindChild("Player2").gameObject);
			}
		}
	}



	// If reconnect and all the seats are occupied
	private void UpdateTable()
	{
		// The local player is placed at Player3 first and is skipped by id in the loop below.
		transform.FindChild("Player3").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.player);
		seatList.Add(transform.FindChild("Player3").gameObject);
		for (int i = 0; i < GameManager.Instance.table.players.Count; i++) 
		{
			if(GameManager.Instance.table.players[i].tpId.Equals(GameManager.Instance.player.tpId))
			{
				continue;
			}
			// Every other player in table.players is placed with the same offsets as
			// UpdateIndividualSeat, using the local seat as reference. Players whose seatIndex
			// equals the local seat or falls outside 1 to 5 are not placed.
			if(GameManager.Instance.player.seatIndex == 1)
			{
				if(GameManager.Instance.table.players[i].seatIndex == 2)
				{
					transform.FindChild("Player4").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player4").gameObject);
				}
				else if(GameManager.Instance.table.players[i].seatIndex == 3)
				{
					transform.FindChild("Player5").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player5").gameObject);
				}
				else if(GameManager.Instance.table.players[i].seatIndex == 4)
				{
					transform.FindChild("Player1").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player1").gameObject);
				}
				else if(GameManager.Instance.table.players[i].seatIndex == 5)
				{
					transform.FindChild("Player2").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player2").gameObject);
				}
			}
			else if(GameManager.Instance.player.seatIndex == 2)
			{
				if(GameManager.Instance.table.players[i].seatIndex == 3)
				{
					transform.FindChild("Player4").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player4").gameObject);
				}
				if(GameManager.Instance.table.players[i].seatIndex == 4)
				{
					transform.FindChild("Player5").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player5").gameObject);
				}
				if(GameManager.Instance.table.players[i].seatIndex == 5)
				{
					transform.FindChild("Player1").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player1").gameObject);
				}
				if(GameManager.Instance.table.players[i].seatIndex == 1)
				{
					transform.FindChild("Player2").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player2").gameObject);
				}
			}
			else if(GameManager.Instance.player.seatIndex == 3)
			{
				if(GameManager.Instance.table.players[i].seatIndex == 4)
				{
					transform.FindChild("Player4").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player4").gameObject);
				}
				if(GameManager.Instance.table.players[i].seatIndex == 5)
				{
					transform.FindChild("Player5").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player5").gameObject);
				}
				if(GameManager.Instance.table.players[i].seatIndex == 1)
				{
					transform.FindChild("Player1").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player1").gameObject);
				}
				if(GameManager.Instance.table.players[i].seatIndex == 2)
				{
					transform.FindChild("Player2").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player2").gameObject);
				}
			}
			else if(GameManager.Instance.player.seatIndex == 4)
			{
				if(GameManager.Instance.table.players[i].seatIndex == 5)
				{
					transform.FindChild("Player4").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player4").gameObject);
				}
				if(GameManager.Instance.table.players[i].seatIndex == 1)
				{
					transform.FindChild("Player5").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player5").gameObject);
				}
				if(GameManager.Instance.table.players[i].seatIndex == 2)
				{
					transform.FindChild("Player1").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player1").gameObject);
				}
				if(GameManager.Instance.table.players[i].seatIndex == 3)
				{
					transform.FindChild("Player2").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player2").gameObject);
				}
			}
			else if(GameManager.Instance.player.seatIndex == 5)
			{
				if(GameManager.Instance.table.players[i].seatIndex == 1)
				{
					transform.FindChild("Player4").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player4").gameObject);
				}
				if(GameManager.Instance.table.players[i].seatIndex == 2)
				{
					transform.FindChild("Player5").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player5").gameObject);
				}
				if(GameManager.Instance.table.players[i].seatIndex == 3)
				{
					transform.FindChild("Player1").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player1").gameObject);
				}
				if(GameManager.Instance.table.players[i].seatIndex == 4)
				{
					transform.FindChild("Player2").GetComponent<PlayerCtrl>().AssignSeatToPlayer(GameManager.Instance.table.players[i]);
					seatList.Add(transform.FindChild("Player2").gameObject);
				}
			}
		}
	}
}
