/// <summary>
/// The bet that ended the previous turn; player_state is compared to "AllIn".
/// </summary>
public class TpPreviousTurn {
	public	string	player_id;
	public	string	player_state;
	public	long	last_bet;
}
