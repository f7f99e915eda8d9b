/*
 * Holds one leaderboard row: identity, global rank, chips won, online state, table and Facebook
 * picture.
 */
using UnityEngine;

public class LeaderboardPlayer {
	public	string	player_id;
	public	string	player_fb_id;
	public	string	player_name;
	public	string	player_avatar_id;
	public	int		global_rank;
	public	string	player_reg_type;
	public	long	chips_won;
	public	Texture	fb_img;
	public	bool	is_online;
	public	string	table_id;
}
