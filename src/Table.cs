/*
 * Holds one table's state as public fields for other code to fill and read: ids, dealer,
 * variation, limits, pot, timing, seated players, turn data and game-over data. The lists and the
 * nested turn and game-over objects exist from construction, so readers find objects rather than
 * null.
 */
using UnityEngine;
using System.Collections.Generic;

public class Table {

	public	string					id;
	public	string					gameId;
	public	TableStates				state = TableStates.Idle;
	public	string					dealerId;
	public	long 					bootAmount;
	/// <summary>
	/// Callers compare variation with "Joker" and "Hukam" to switch card handling.
	/// </summary>
	public	string					variation;
	public	string					currentCrownIndex;
	public	int						roundStartsIn;
	public	List<Player>			players = new List<Player>();
	public	long					potLimit;
	public	long					blindLimit;
	public	long					chaalLimit;
	public	long					currentPot;
	public	string					type;
	public	long					currentBetVal;

	public	bool					is_fast;
	public	bool					is_private_table;
	public	int						turn_time;
	public	int						ssturn_time;
	public	bool					all_packed;
	/// <summary>
	/// BetAnimCtrl reads turnData.last_bet from here to label its chip.
	/// </summary>
	public	TpCurrentTurnData		turnData = new TpCurrentTurnData();
	public	GameOverData			gameOverData = new GameOverData();
	public	int						watchers_count;
	public	string					hukumCardVal	=	"-1"; //Hukum card value would be 00,01,02...08, default -1 until no card is visible to players
	public	string					dealer_index	=	string.Empty;
}
