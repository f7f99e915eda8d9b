/// <summary>
/// Holds one store item: identity, quantity, price, date window, per-platform and VIP flags, and an
/// optional offer. The text fields start empty, not null.
/// </summary>
public class TpStoreItem {
	public	string		id;
	public	string		sku;
	public	string		name;
	public	long		qty;
	public	string		price;
	public	string		beg_date;
	public	string		end_date;
	public	bool		gp;
	public	bool		amz;
	public	bool		ios;
	public	bool		enabled;
	public	StoreOffer	offer;
	public	bool		anyOffer;
	public  bool        is_vip_item;

	public	string		tag				=	string.Empty;
	public	string		desc1			=	string.Empty;
	public	string		desc2			=	string.Empty;
	public	string		desc3			=	string.Empty;
	public	string		icon			=	string.Empty;
	public	string		type			=	string.Empty;
	public	string		multiplier		=	string.Empty;
}
