/// <summary>
/// Round result; all four fields hold player ids (tpId).
/// </summary>
public class GameOverData {
	public	string	previous_crown;
	public	string	current_crown;
	public	string	winner_id;
	public	string	last_round_winner;
}
