/// <summary>
/// The turn as the server last announced it. previous_turn is created up front, since the table
/// reads it without a null check.
/// </summary>
public class TpCurrentTurnData {
	public	string			turn_player_id;
	public	string			last_turn_id;
	public	bool			last_turn_timedout;
	public	bool			can_show;
	public	bool			can_side_show;
	public	long			last_bet;
	public	long			min_bet;
	public	long			max_bet;
	public	TpPreviousTurn	previous_turn	=	new TpPreviousTurn();
}
