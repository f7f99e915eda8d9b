using UnityEngine;

/// <summary>
/// A news item (lobby and VIP lobby). An action such as "play_Classic" opens that mode;
/// news_texture is fetched from resource_url and kept once loaded.
/// </summary>
public class TpNews {
	public	string	id;
	public	Texture	news_texture;
	public	string	action;
	public	string	resource_url;
	public	bool	showInterstitial;
}
