/// <summary>
/// vip_type is "trial" for a trial pass; vip_days_remain is shown as a number of days.
/// </summary>
public class VipSubscription {
	public	bool	is_vip;
	public	string	vip_type;
	public	int		vip_days_remain;
}
