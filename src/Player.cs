using UnityEngine;
using System.Collections.Generic;

public class Player {
	public	string				tpId;
	public	string				name;
	public	string				email;
	public	string				fbId;
	public	string				twId;
	public	string				gcId;
	public	string				gpId;
	public	string				avatarId;
	/// <summary>
	/// Chip amounts use long, while xp and level stay int.
	/// </summary>
	public	long				chipsBal;
	public	int					xp;
	public	int					level;
	public	int					levelup_xp_in;
	public	bool				nufCompleted;
	public	Prefrences			prefrences;
	public	string				pushId;
	public	string				pushToken;
	public	string				tpToken;
	public	string				fbToken;
	public	int					regType; //0 for anonymous facebook, 1 for connected, 2 for twitter
	public	bool				isFollowing; //Has follow player on social network like fb and twitter
	public	int					handsPlayed;
	public	int					handsWon;
	public	bool				isSeen; //Is the player cards seen or not
	public	string				handId; //last hand id
	public	long				bestPot; //Bst pot
	public	long				lastBet; //Last bet placed
	public	string				currentGift; //Current gift player owns or sent
	public	bool				isBlocked; //Is player blocked
	/// <summary>
	/// CardDistAnimCtrl compares this to "Idle" exactly, so case matters and a null state throws
	/// there.
	/// </summary>
	public	string				state; //Idle, Active
	public	string				bestHand; //Best Hand
	public	bool				IsRoundWinner;
	public	Texture				fb_texture;

	public	long				RoundStartChips;
	public	int					UnreadAchievements; //Number of achievements unlocked or not seen

	public	List<TpAchievement>	achievements = new List<TpAchievement>();

	/// <summary>
	/// Default 75 lies outside the seats Player1 to Player5 used by the table controllers.
	/// </summary>
	public	int					seatIndex = 75;
	public	bool				IsKicked;
	public	bool				IsBusted;
	/// <summary>
	/// Starts empty, so a new player holds no cards.
	/// </summary>
	public	List<string>		cards = new List<string>();
	public	int					played_seen;
	public	bool				lacks_chips;
	public	bool				is_all_in;
	public	bool				packed_by_side_show;
	public	bool				is_watcher;
	public	bool				join_via_watcher;

	//Vip details
	public	VipSubscription		vipSubscription;
	public	int					bomb_count;
	/// <summary>
	/// These default to empty, unlike the other strings, which start null.
	/// </summary>
	public	string				app_ref			=	string.Empty;
	public	string				plr_cntr		=	string.Empty;
	public	string				badge_name		=	string.Empty;
}
