/// <summary>
/// The current tournament. A struct, so that TournamentPopupCtrl's copy and the one held by
/// GameManager are counted down apart, each by one a second.
/// </summary>
public struct TpTournament {
	public	string	id;
	public	string	variation;
	public	long	score;
	public	int		time_remains;
}
