/// <summary>
/// cost is kept as text and must be converted before any arithmetic.
/// </summary>
public class TpGift {
	public	string	id;
	public	string	name;
	public	string	cost;
	public	bool	forVipOnly;//toggles available only for vip
}
