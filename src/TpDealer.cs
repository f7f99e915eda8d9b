/// <summary>
/// Holds one dealer's id, name, level and cost, all as strings.
/// </summary>
public class TpDealer {
	public	string			id;
	public	string			name;
	public	string			cost;
	public	string			level;
}
