/*
 * Holds the dealer chat texts as plain public strings. Tokens such as %NAME, %NAME1, %NAME2, %SEC,
 * %CHIPS and %RESULT are left for callers to replace; DealerChatCtrl replaces %SEC and uppercases
 * the text. The class also holds arrays of tip and level-up lines, a list of new-user tips and two
 * panel messages. Nothing here picks a line or fills a token.
 */
using System.Collections.Generic;

public class DealerChatMsg {

	//Dealer Chat msg
	public	string	OtherPlayerJoined				=	"%NAME has joined table";
	public	string	PlayerJoined					=	"Welcome %NAME";
	/// <summary>
	/// GameResolved carries %SEC, the token that ShowMsgWithTimer counts down second by second.
	/// </summary>
	public	string	GameResolved					=	"Game starting in %SEC seconds";
	public	string	PickSeat						=	"Pick a seat";
	public	string	IdlePlayerForCurrentGame		=	"You have joined a game that is in progress. You will be dealt cards in the next hand";
	public	string	WaitingForPlayer				=	"You will be dealt in as soon as another player joins the table";
	public	string	CollectingBoot					=	"Collecting boot";
	public	string	PlayerLeft						=	"%NAME has left table";
	public	string	StandUp							=	"%NAME is standing up";
	public	string	SeenCard						=	"%NAME has seen cards";
	public	string	PlayerPacked					=	"%NAME has packed";
	public	string	PlayerChaal						=	"%NAME has played a chaal of %CHIPS chips";
	public	string	PlayerBet						=	"%NAME has played a bet of %CHIPS chips";
	public	string	PlayerObserving					=	"%NAME is now observing";
	/// <summary>
	/// The sideshow messages use numbered tokens so that two player names can go into one line.
	/// </summary>
	public  string  SideshowRequest                 =   "%NAME1 asked %NAME2 for a sideshow";
	public  string  SideshowReqDecline              =   "%NAME1 declined a sideshow";
	public  string  SideshowReqDeclineReqByMe       =   "%NAME1 denied your sideshow request";
	public  string  SideshowReqAccept               =   "Sideshow won by %NAME1";
	public	string	ShowRequest						=	"%NAME asked for a show";
	/// <summary>
	/// PlayedMaxBlinds has no token, so it names no player.
	/// </summary>
	public	string	PlayedMaxBlinds					=	"player has met blind limit";
	public	string	GameOver						=	"%NAME has won this round";
	public	string	CardsDistributing				=	"Cards Distributing";

	/// <summary>
	/// OnDealerTip has twelve lines; some carry %NAME and some carry none, so replacing the token
	/// can leave a line unchanged.
	/// </summary>
	public string[] OnDealerTip = new string[]{
		"Thanks %NAME!",
		"%NAME, hot stuff!",
		"Do it to me one more time",
		"%NAME let’s go shopping",
		"Too bad I can’t cheat with you",
		"Kisses!!!",
		"Love it",
		"You got my number",
		"Rake them in baby!",
		"How about tonight?",
		"You’re the best, %NAME",
		"How about a Trio this time?"
	};
	public	string	DealerChange					=	"%NAME changed the dealer";

	/// <summary>
	/// OnRoundOverChipsBal needs both %RESULT and %CHIPS filled in.
	/// </summary>
	public	string	OnRoundOverChipsBal				=	"You %RESULT %CHIPS chips. Keep playing. Scared chips don't win!";

	/// <summary>
	/// LevelUp has 31 entries: index 0 is empty, so text runs from index 1 to 30, and "Hot stuff!"
	/// appears twice.
	/// </summary>
	public string[] LevelUp = new string[]{
		string.Empty,
		"Baby Your Stack is Huge!",
		"%NAME won this kiss too!",
		"Hot stuff!",
		"Way to go,%NAME!",
		"A smooth play by %NAME!",
		"%NAME makes me feel like dancing!",
		"%NAME always show the biggest one!",
		"I love it when %NAME does that",
		"%NAME is looking good",
		"Deal them Again!",
		"Nothing like Winning!",
		"Now that's hot!",
		"%NAME has the best hands!",
		"Sultan loves winners like %NAME",	
		"%NAME plays like a pro!",	
		"%NAME is on a roll!",
		"Rake in those Chips %NAME!",
		"Let's do it again!",	
		"Love a man with a slow hand",	
		"Winning makes me Smile",
		"Winners are sexy",
		"Let's Celebrate %NAME's wins!",	
		"Now we are talking real poker play",	
		"Are you playing with a stacked deck?",	
		"%NAME plays like a champ!",	
		"You have to watch out for %NAME",	
		"%NAME just keeps raking them in",	
		"I don't think you can beat %NAME!",	
		"Hot stuff!",	
		"Way to go,Baby! You've gone all the way!",					
	};

	/// <summary>
	/// PlayerTip starts empty and is filled elsewhere.
	/// </summary>
	public List<NewUserTip> PlayerTip = new List<NewUserTip>();

	/// <summary>
	/// The text is already uppercase, so uppercasing it again leaves it unchanged.
	/// </summary>
	public string FbConnectMsg  =   "SIGN IN WITH YOUR FACEBOOK ACCOUNT SO THAT YOU CAN PLAY WITH FRIENDS AND ALSO GET 25,000 FREE CHIPS!";
	public string NoNewsInGame  =   "There is no active news at the moment. Come back again later to find out what's new.";
}
