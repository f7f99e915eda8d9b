/// <summary>
/// Holds one achievement: card, description, unlock and notify flags, order, UI names, share
/// message.
/// </summary>
public class TpAchievement {
	public	string	id;
	public	string	name;
	public	string	card_type;
	public	string	card_value;
	public	string	desc;
	public	bool	is_unlocked;
	public	int		achievement_order;
	public	bool	is_notified;
	public	string	ui_name1;
	public	string	ui_name2;
	public	string	ui_name3;
	public	string	snap_msg;
}
