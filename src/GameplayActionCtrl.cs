/*
 * Handles clicks on the table screen's buttons, and what it does depends on the name of the
 * GameObject the component is attached to, because OnClick switches on this.name. Most branches
 * log a design event to two analytics services. On a player's first action they also set
 * GameplayManager.PlayerActedFirstTime and its PlayerPrefs copy. They then pass the action name to
 * GameplayManager.OnTopBarAction or OnGameControlAction. Betting actions check the chip balance
 * against GameManager.Instance.table.currentBetVal first, and a failed check turns the action into
 * "PackBtn"; IncreaseBtn and DecreaseBtn edit currentBetVal themselves, using getBetAmounts for
 * doubling steps on VIP and AllIn tables. The GameplayManager is found by walking up a fixed
 * number of transform parents that differs per button, so the scene hierarchy must keep those
 * depths.
 */
using UnityEngine;
using GameAnalyticsSDK;
using System.Collections.Generic;

/// <summary>
/// Holds no fields of its own; everything it reads or writes lives on GameManager.Instance, the
/// GameplayManager found up the hierarchy, PlayerPrefs, or UI components looked up by path.
/// </summary>
public class GameplayActionCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Only writes a log line; the bet value and the slider are left unchanged here.
    /// </summary>
    void OnSliderChange()
    {
        Debug.Log("On slider action");
    }

    /// <summary>
    /// Returns true when the chip balance is at least the current bet, so equality passes: balance
    /// 500 with bet 500 gives true, balance 499 gives false and shows the error message. Callers
    /// use false either to send "PackBtn" instead of the clicked action or to reset the bet to
    /// min_bet.
    /// </summary>
    bool CheckChipsOnTurn()
    {
        Debug.Log("**** CheckChipsOnTurn " + GameManager.Instance.player.chipsBal + " and min require " + GameManager.Instance.table.currentBetVal);
        if (GameManager.Instance.player.chipsBal < GameManager.Instance.table.currentBetVal)
        {
            GameManager.Instance.ShowErrorMsg("You don't have enough chips to play this turn!",false);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Builds a doubling ladder of bets that starts at min_bet and keeps each doubled value only
    /// while it stays strictly below max_bet. With min 100 and max 800 it adds 200 and 400, then
    /// 800 fails the test and ends the loop, giving [100, 200, 400]. min_bet is always the first
    /// entry, and max_bet itself is never in the list.
    /// </summary>
    List<long> getBetAmounts(long min_bet, long max_bet)
    {
        List<long> bet_amounts = new List<long>();
        bet_amounts.Add(min_bet);
        bool reached_max = false;
        while(!reached_max)
        {
            // The min_bet parameter is reused as the running value, so each pass doubles the
            // previous rung rather than the original minimum.
            long new_bet = min_bet * 2;
            min_bet = new_bet;
            // The comparison is strict, so a doubled value equal to max_bet ends the ladder
            // instead of being added.
            if(new_bet <max_bet)
            {
                bet_amounts.Add(new_bet);
            } else {
                reached_max = true;
            }

        }

        Debug.Log(bet_amounts.ToString());
        return bet_amounts;
    }

    /// <summary>
    /// Cases that return early also skip the hand-off to GameplayManager, and where the return
    /// comes before the analytics block, no event is logged either.
    /// </summary>
    void OnClick()
    {
        switch (this.name)
        {
            case "InviteBtn":
                GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "InviteButtonClicked", 0);
                GameAnalytics.NewDesignEvent("TableScreen:TableActions:InviteButtonClicked");
                // Invites are refused on VIP and AllIn tables, and only an error message is shown;
                // the two analytics events above are still logged.
                if (GameManager.Instance.table.variation == "VIP" || GameManager.Instance.table.variation == "AllIn")
                {
					GameManager.Instance.ShowErrorMsg("You cannot invite friends to a VIP table.",false);
                }
                else
                {
                    // Top-bar buttons reach their GameplayManager three parents up; game-control
                    // buttons below use two.
                    this.transform.parent.parent.parent.GetComponent<GameplayManager>().ShowSultanInvitePanel();
                }
                break;

            case "CameraBtn":
                GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "CameraButtonClicked", 0);
                GameAnalytics.NewDesignEvent("TableScreen:TableActions:CameraButtonClicked");
                GameManager.Instance.ShareScreenShot();
                break;

            case "StoreBtn":
                // The first action on the table writes tp_acted_first_time = 1 to PlayerPrefs and
                // sets the manager flag, so this click logs under ActedFirstTime and later clicks
                // log under TableActions. The same pattern repeats in every branch that tracks
                // this flag.
                if (!this.transform.parent.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime)
                {
                    PlayerPrefs.SetInt("tp_acted_first_time", 1);
                    this.transform.parent.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime = true;

                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "ActedFirstTime", "StoreButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:ActedFirstTime:StoreButtonClicked");

                }
                else
                {
                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "StoreButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:TableActions:StoreButtonClicked");
                }

                // The button's own name, "StoreBtn", is the action key passed to the manager.
                this.transform.parent.parent.parent.GetComponent<GameplayManager>().OnTopBarAction(this.name);

                break;

            case "BackBtn":
                if (!this.transform.parent.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime) {
                    PlayerPrefs.SetInt("tp_acted_first_time", 1);
                    this.transform.parent.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime = true;

                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "ActedFirstTime", "BackButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:ActedFirstTime:BackButtonClicked");

                } else {
                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "BackButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:TableActions:BackButtonClicked");
                }

                // Back is tracked as an action that counts for the first-time flag, unlike Info,
                // Camera and Invite, which never touch it.
                this.transform.parent.parent.parent.GetComponent<GameplayManager>().OnTopBarAction(this.name);
                Debug.Log("On back btn selection");
                break;

            case "ChatBtn":
                // A watcher is stopped before any analytics call, so a refused chat click leaves
                // no event.
                if (GameManager.Instance.player.is_watcher)
                {
					GameManager.Instance.ShowErrorMsg("Join a seat first..",false);
                    return;
                }
                    
                GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "ChatButtonClicked", 0);
                GameAnalytics.NewDesignEvent("TableScreen:TableActions:ChatButtonClicked");
                this.transform.parent.parent.parent.GetComponent<GameplayManager>().OnTopBarAction(this.name);
                Debug.Log("On chat btn selection");
                break;


            case "InfoBtn":
                GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "InfoButtonClicked", 0);
                GameAnalytics.NewDesignEvent("TableScreen:TableActions:InfoButtonClicked");
                this.transform.parent.parent.parent.GetComponent<GameplayManager>().OnTopBarAction(this.name);
                Debug.Log("On info btn selection");
                break;


            // From here on the GameplayManager is two parents up, since the betting buttons sit
            // one level closer to it than the top bar.
            case "IncreaseBtn":
                Debug.Log("----- Max limit "+ GameManager.Instance.table.turnData.max_bet);
                if (!this.transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime)
                {
                    PlayerPrefs.SetInt("tp_acted_first_time", 1);
                    this.transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime = true;

                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "ActedFirstTime", "IncreaseButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:ActedFirstTime:IncreaseButtonClicked");

                }
                else
                {
                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "IncreaseButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:TableActions:IncreaseButtonClicked");
                }

                // Already at max_bet: returns before the label and slider refresh at the end of
                // this case.
                if (GameManager.Instance.table.currentBetVal == GameManager.Instance.table.turnData.max_bet)
                {
                    return;
                }

                // If currentBetVal is above max_bet, neither branch runs and only the label and
                // slider are refreshed with the unchanged value.
                if (GameManager.Instance.table.currentBetVal < GameManager.Instance.table.turnData.max_bet)
                {
                    if (GameManager.Instance.table.variation == "VIP" || GameManager.Instance.table.variation == "AllIn")
                    {
                        Debug.Log("CurrentBetVal" + GameManager.Instance.table.currentBetVal);

                        Debug.Log("MaxBet: " + GameManager.Instance.table.turnData.max_bet);
                        Debug.Log("MinBet:: " + GameManager.Instance.table.turnData.min_bet);

                        // Moves one rung up the ladder. With min 100, max 800 and current 200:
                        // index 1 becomes 2, giving 400. With current 400: index 2 becomes 3,
                        // which is clamped back to 2, so the bet stays at 400 and does not reach
                        // 800. A current value not in the ladder, such as 300, gives IndexOf -1,
                        // which becomes 0, so the bet drops to 100.
                        List<long> bet_amounts = getBetAmounts(GameManager.Instance.table.turnData.min_bet, GameManager.Instance.table.turnData.max_bet);
                        int index_of_current_amount = bet_amounts.IndexOf(GameManager.Instance.table.currentBetVal);

                        index_of_current_amount++;
                        if (index_of_current_amount >= bet_amounts.Count)
                        {
                            index_of_current_amount = bet_amounts.Count - 1;
                        }
                        GameManager.Instance.table.currentBetVal = bet_amounts[index_of_current_amount];
                        // The slider is moved near its top end whether the ladder step reached
                        // max_bet or not.
                        this.transform.parent.FindChild("ChaalSlider").GetComponent<UISlider>().sliderValue = 0.95f;
                    }
                    else
                    {
                        // On other table variations one click jumps straight to max_bet instead of
                        // stepping.
                        GameManager.Instance.table.currentBetVal = GameManager.Instance.table.turnData.max_bet;
                        this.transform.parent.FindChild("ChaalSlider").GetComponent<UISlider>().sliderValue = 0.95f;
                    }

                    // If the raised bet cannot be afforded, it falls back to min_bet, which the
                    // label and the slider below then show.
                    if (!CheckChipsOnTurn())
                    {
                        GameManager.Instance.table.currentBetVal = GameManager.Instance.table.turnData.min_bet;
                    }
                }

                Debug.Log("--- Current bet val "+ GameManager.Instance.table.currentBetVal);
                // The player's own seat (Player3) shows the bet through GetFormatedChips, and then
                // its PlayerCtrl updates the bet slider controls from the new value.
                this.transform.parent.parent.FindChild("Table/Player3/PlayingState/ProfileDetail/ChipsVal").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(GameManager.Instance.table.currentBetVal);
                this.transform.parent.parent.FindChild("Table/Player3").GetComponent<PlayerCtrl>().UpdateBetSliderCtrl();

                break;


            case "DecreaseBtn":
                if (!this.transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime)
                {
                    PlayerPrefs.SetInt("tp_acted_first_time", 1);
                    this.transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime = true;

                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "ActedFirstTime", "DecreaseButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:ActedFirstTime:DecreaseButtonClicked");

                }
                else
                {
                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "DecreaseButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:TableActions:DecreaseButtonClicked");
                }
                                  
                // Only acts while the bet is above min_bet; at or below it, only the display
                // refresh runs.
                if (GameManager.Instance.table.currentBetVal > GameManager.Instance.table.turnData.min_bet)
                {
                    if (GameManager.Instance.table.variation == "VIP" || GameManager.Instance.table.variation == "AllIn")
                    {
                        // Moves one rung down. With min 100, max 800 and current 400: index 2
                        // becomes 1, giving 200. A current value of 800, which is not in the
                        // ladder, gives -1, then -2, which is clamped to 0, so the bet falls to
                        // 100.
                        List<long> bet_amounts = getBetAmounts(GameManager.Instance.table.turnData.min_bet, GameManager.Instance.table.turnData.max_bet);
                        int index_of_current_amount = bet_amounts.IndexOf(GameManager.Instance.table.currentBetVal);

                        index_of_current_amount--;
                        if (index_of_current_amount <0)
                        {
                            index_of_current_amount = 0;
                        }
                        GameManager.Instance.table.currentBetVal = bet_amounts[index_of_current_amount];
                        // The slider is set to its bottom end whether the step reached min_bet or
                        // not.
                        this.transform.parent.FindChild("ChaalSlider").GetComponent<UISlider>().sliderValue = 0.0f;
                    }
                    else
                    {
                        GameManager.Instance.table.currentBetVal = GameManager.Instance.table.turnData.min_bet;
                        this.transform.parent.FindChild("ChaalSlider").GetComponent<UISlider>().sliderValue = 0.0f;
                    }

                    // Same fallback as on increase: if the lowered bet still cannot be afforded,
                    // it becomes min_bet.
                    if (!CheckChipsOnTurn())
                    {
                        GameManager.Instance.table.currentBetVal = GameManager.Instance.table.turnData.min_bet;
                    }
                }
               
                // Unlike the increase path, this also sets currentChips on the label's
                // TextCountEffect before writing the text.
                this.transform.parent.parent.FindChild("Table/Player3/PlayingState/ProfileDetail/ChipsVal").GetComponent<TextCountEffect>().currentChips = GameManager.Instance.table.currentBetVal;
                // The "{0:n0}" format adds group separators and no decimals, e.g. 12500 shows as
                // "12,500" under an English culture, instead of going through GetFormatedChips.
                this.transform.parent.parent.FindChild("Table/Player3/PlayingState/ProfileDetail/ChipsVal").GetComponent<UILabel>().text = string.Format("{0:n0}", GameManager.Instance.table.currentBetVal);
                this.transform.parent.parent.FindChild("Table/Player3").GetComponent<PlayerCtrl>().UpdateBetSliderCtrl();

                break;

                

            case "PackBtn":

                // Each game action pauses and disables the table's AudioSource before anything
                // else, including before any early return.
                this.transform.parent.parent.FindChild("Table").GetComponent<AudioSource>().Pause();
                this.transform.parent.parent.FindChild("Table").GetComponent<AudioSource>().enabled =false;

                if (!this.transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime)
                {
                    PlayerPrefs.SetInt("tp_acted_first_time", 1);
                    this.transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime = true;

                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "ActedFirstTime", "PackButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:ActedFirstTime:PackButtonClicked");

                }
                else
                {
                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "PackButtonClicked", 0);

                    GameAnalytics.NewDesignEvent("TableScreen:TableActions:PackButtonClicked");
                }

                // Packing has no chip check; it is also the action that the other betting buttons
                // fall back to when the check fails.
                this.transform.parent.parent.GetComponent<GameplayManager>().OnGameControlAction(this.name);

                // During a new user's first game, packing sets UserTipCounter to 6 and removes the
                // spawned tooltip popup if one exists, found by its instance name.
                if (GameManager.Instance.IsNewUser)
                {
                    if (GameManager.Instance.PlayerGameCounter == 1)
                    {
                        this.transform.parent.parent.GetComponent<GameplayManager>().UserTipCounter = 6;
                        if (GameObject.Find("TootTipPopup(Clone)"))
                        {
                            Destroy(GameObject.Find("TootTipPopup(Clone)"));
                        }
                    }
                }
              
                break;

            case "ShowBtn":

                this.transform.parent.parent.FindChild("Table").GetComponent<AudioSource>().Pause();
                this.transform.parent.parent.FindChild("Table").GetComponent<AudioSource>().enabled = false;

                if (!this.transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime)
                {
                    PlayerPrefs.SetInt("tp_acted_first_time", 1);
                    this.transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime = true;

                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "ActedFirstTime", "ShowButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:ActedFirstTime:ShowButtonClicked");

                }
                else
                {
                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "ShowButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:TableActions:ShowButtonClicked");
                }

                // When the chip check fails, "PackBtn" is sent in place of "ShowBtn", so the
                // player folds instead of showing.
                if (!CheckChipsOnTurn())
                {
                    this.transform.parent.parent.GetComponent<GameplayManager>().OnGameControlAction("PackBtn");
                    return;
                }
                this.transform.parent.parent.GetComponent<GameplayManager>().OnGameControlAction(this.name);
                if (GameManager.Instance.IsNewUser)
                {
                    if (GameManager.Instance.PlayerGameCounter == 1)
                    {
                        // Same tip handling as PackBtn, applied only after a successful show.
                        this.transform.parent.parent.GetComponent<GameplayManager>().UserTipCounter = 6;
                        if (GameObject.Find("TootTipPopup(Clone)"))
                        {
                            Destroy(GameObject.Find("TootTipPopup(Clone)"));
                        }
                    }
                }
                break;
                
            case "SideShowBtn":
                this.transform.parent.parent.FindChild("Table").GetComponent<AudioSource>().Pause();
                this.transform.parent.parent.FindChild("Table").GetComponent<AudioSource>().enabled = false;

                // Side show is gated by the turn's can_side_show flag; this return comes after the
                // audio is already disabled but before any analytics are logged.
                if (!GameManager.Instance.table.turnData.can_side_show)
                {
                    return;
                }

                if (!this.transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime)
                {
                    PlayerPrefs.SetInt("tp_acted_first_time", 1);
                    this.transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime = true;

                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "ActedFirstTime", "SideShowButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:ActedFirstTime:SideShowButtonClicked");
                }
                else
                {
                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "SideShowButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:TableActions:SideShowButtonClicked");
                }

                // Side show also falls back to packing when the balance is below the current bet.
                if (!CheckChipsOnTurn())
                {
                    this.transform.parent.parent.GetComponent<GameplayManager>().OnGameControlAction("PackBtn");
                    return;
                }
                this.transform.parent.parent.GetComponent<GameplayManager>().OnGameControlAction(this.name);
                break;
                

            case "ChaalBtn":

                this.transform.parent.parent.FindChild("Table").GetComponent<AudioSource>().Pause();
                this.transform.parent.parent.FindChild("Table").GetComponent<AudioSource>().enabled = false;


                if (!this.transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime)
                {
                    PlayerPrefs.SetInt("tp_acted_first_time", 1);
                    this.transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime = true;

                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "ActedFirstTime", "ChaalButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:ActedFirstTime:ChaalButtonClicked");
                }
                else
                {
                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "ChaalButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:TableActions:ChaalButtonClicked");
                }

                if (!CheckChipsOnTurn())
                {
                    this.transform.parent.parent.GetComponent<GameplayManager>().OnGameControlAction("PackBtn");
                    return;
                }
                this.transform.parent.parent.GetComponent<GameplayManager>().OnGameControlAction(this.name);
                if (GameManager.Instance.IsNewUser)
                {
                    // Chaal removes the tooltip popup for a new user's first game but leaves
                    // UserTipCounter unchanged, unlike Pack and Show.
                    if (GameManager.Instance.PlayerGameCounter == 1 )
                    {
                        if (GameObject.Find("TootTipPopup(Clone)"))
                        {
                            Destroy(GameObject.Find("TootTipPopup(Clone)"));
                        }
                    }
                }
                break;

            case "BlindBtn":

                this.transform.parent.parent.FindChild("Table").GetComponent<AudioSource>().Pause();
                this.transform.parent.parent.FindChild("Table").GetComponent<AudioSource>().enabled = false;
                if (!this.transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime)
                {
                    PlayerPrefs.SetInt("tp_acted_first_time", 1);
                    this.transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime = true;

                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "ActedFirstTime", "BlindButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:ActedFirstTime:BlindButtonClicked");
                }
                else
                {
                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "BlindButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:TableActions:BlindButtonClicked");
                }

                // Blind follows the same path as Chaal: chip check, fallback to pack, then tooltip
                // removal.
                if (!CheckChipsOnTurn())
                {
                    this.transform.parent.parent.GetComponent<GameplayManager>().OnGameControlAction("PackBtn");
                    return;
                }
                this.transform.parent.parent.GetComponent<GameplayManager>().OnGameControlAction(this.name);
                if (GameManager.Instance.IsNewUser)
                {
                    if (GameManager.Instance.PlayerGameCounter == 1)
                    {
                        if (GameObject.Find("TootTipPopup(Clone)"))
                        {
                            Destroy(GameObject.Find("TootTipPopup(Clone)"));
                        }
                    }
                }
                break;

            case "SeeCardBtn":

                // The see-cards button sits deeper in the hierarchy, so its GameplayManager is
                // five parents up.
                if (!this.transform.parent.parent.parent.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime)
                {
                    PlayerPrefs.SetInt("tp_acted_first_time", 1);
                    this.transform.parent.parent.parent.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime = true;

                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "ActedFirstTime", "SeeCardButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:ActedFirstTime:SeeCardButtonClicked");
                }
                else
                {
                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "SeeCardButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:TableActions:SeeCardButtonClicked");
                }

				this.transform.parent.parent.parent.parent.parent.GetComponent<GameplayManager>().OnGameControlAction(this.name);
			
				// The button hides itself after reporting the action, so it cannot be pressed
				// twice.
				this.gameObject.SetActive(false);

                break;
                
            // The left, right and plain background textures all close whatever panel is open,
            // using the manager two parents up.
            case "BgTextureLeft":
                this.transform.parent.parent.GetComponent<GameplayManager>().CloseOpendPanel();
                break;

            case "BgTextureRight":
                this.transform.parent.parent.GetComponent<GameplayManager>().CloseOpendPanel();
                break;

			case "BgTexture":
				this.transform.parent.parent.GetComponent<GameplayManager>().CloseOpendPanel();
				break;


			case "BombBtn":
				this.transform.parent.parent.FindChild("Table").GetComponent<AudioSource>().Pause();
				this.transform.parent.parent.FindChild("Table").GetComponent<AudioSource>().enabled = false;
				// Bomb is gated by the same can_side_show flag as side show, and it likewise
				// returns with the audio already disabled.
				if (!GameManager.Instance.table.turnData.can_side_show)
                {
                    return;
                }

                if (!this.transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime)
                {
                    PlayerPrefs.SetInt("tp_acted_first_time", 1);
                    this.transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime = true;

                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "ActedFirstTime", "BombButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:ActedFirstTime:BombButtonClicked");
                }
                else
                {
                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "BombButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:TableActions:BombButtonClicked");
                }

                // Bomb also falls back to packing on a failed chip check.
                if (!CheckChipsOnTurn())
                {
                    this.transform.parent.parent.GetComponent<GameplayManager>().OnGameControlAction("PackBtn");
                    return;
                }
                this.transform.parent.parent.GetComponent<GameplayManager>().OnGameControlAction(this.name);                
				break;

            case "BuyBombBtn":

                if (!this.transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime)
                {
                    PlayerPrefs.SetInt("tp_acted_first_time", 1);
                    this.transform.parent.parent.GetComponent<GameplayManager>().PlayerActedFirstTime = true;

                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "ActedFirstTime", "BuyBombButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:ActedFirstTime:BuyBombButtonClicked");
                }
                else
                {
                    GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "BuyBombButtonClicked", 0);
                    GameAnalytics.NewDesignEvent("TableScreen:TableActions:BuyBombButtonClicked");
                }

                // Buying a bomb skips the chip check and starts an in-app purchase of the bomb
                // product through GameManager.BuyIAP.
                GameManager.Instance.BuyIAP("in.fenvalio.bomb5",false);
                break;

            default:
                // Any other button name closes the open panel, using a GameplayManager only one
                // parent up.
                this.transform.parent.GetComponent<GameplayManager>().CloseOpendPanel();
                break;
        }
    }
}
