/*
 * Holds configuration values as public fields with defaults. Several numbers start at zero and the
 * text fields start empty until something assigns them.
 */
using System.Collections.Generic;

public class ConfigurationManager
{

	public bool force_update;

	/// <summary>
	/// These three fields are the only ones with non-zero defaults.
	/// </summary>
	public long owr_val_min = 1000;
	public long owr_val_max = 10000;
	public float owr_cmax = 0.2f;

	public long min_boot = 0;
	public int min_fact = 0;
	public long max_pot = 0;
	public long max_bet = 0;
	public PrivateTableData private_table_data;

	/// <summary>
	/// Text fields start as empty strings and lvl_anim starts as an empty list, so reading one
	/// before it is assigned never gives null.
	/// </summary>
	public string app_url = string.Empty;
	public string app_tag = string.Empty;
	public string app_name = string.Empty;
	public string app_img = string.Empty;
	public string ach_img = string.Empty;
	public string lvl_imgs = string.Empty;
	public string lvl_imga = string.Empty;
	public List<int> lvl_anim = new List<int>();
	public string inv_tbl_fb = string.Empty;
	public string inv_tbl_gn = string.Empty;
	public string inv_game = string.Empty;
	public string brag_lvl = string.Empty;
	public string brag_ach = string.Empty;
	public string store_banner = string.Empty;
	public string inv_tbl_pv = string.Empty;
}
