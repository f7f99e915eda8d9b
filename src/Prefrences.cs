/// <summary>
/// Player settings (the name keeps its spelling). lang is "en", "hi", "gj" or "mh" and starts as
/// "en", since the language panel compares it without a null check.
/// </summary>
public class Prefrences {
	public	bool	musicOn;
	public	bool	soundOn;
	public	bool	vibrationOn;
	public	bool	notifyFreeChips;
	public	bool	notifyPromos;
	public	bool	notifyFriends;
	public	bool	notifyInvite;
	public	string	lang	=	"en";
}
