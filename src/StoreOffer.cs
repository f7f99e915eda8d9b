/// <summary>
/// Offer on a store item: chips replaces the item's qty on its row.
/// </summary>
public class StoreOffer {
	public	long	chips;
	public	string	tag;
}
