/*
 * Builds the avatar picker's row of choices on start, enables its sound if the player's preference
 * allows, and logs the screen view. AddAvatars places items in AvatarScrollPanel from x = -528 in
 * steps of 200: first an optional item for the player's Facebook id, then ten numbered avatars. On
 * close it logs the lobby screen again and then destroys the panel.
 */
using UnityEngine;

public class AvatarPanelCtrl : MonoBehaviour {

	public GameObject SingleAvatarPrefab;

	// Use this for initialization
	void Start () {
		AddAvatars();
		if(GameManager.Instance.player.prefrences.soundOn)
		{
			transform.GetComponent<AudioSource>().enabled=true;
		}

		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("ChangeAvatarPanel"));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Panel:ChangeAvatarPanel");
	}

	void AddAvatars()
	{
		// With a Facebook item, the numbered avatars run from x = -328 to 1472; without one, they
		// run from -528 to 1272.
		float x=-528f;
		float y=0f;
		Debug.Log("FB_ID:: "+GameManager.Instance.player.fbId);
		// The Facebook item is skipped when the id is null or holds the text "null".
		if(GameManager.Instance.player.fbId!=null && !GameManager.Instance.player.fbId.Equals("null"))
		{
			Debug.Log("FB_ID22:: "+GameManager.Instance.player.fbId);
			GameObject SingleAvatar=NGUITools.AddChild(transform.FindChild("AvatarScrollPanel").gameObject,SingleAvatarPrefab);
			SingleAvatar.transform.localPosition=new Vector3(x,y,-7f);
			SingleAvatar.name="Avatar"+GameManager.Instance.player.fbId;
			SingleAvatar.GetComponent<SingleAvatarCtrl>().UpdateFbAvatar(GameManager.Instance.player.fbId);
			x+=200f;
		}
		
		for(int i=1;i<=10;i++)
		{
			GameObject SingleAvatar=NGUITools.AddChild(transform.FindChild("AvatarScrollPanel").gameObject,SingleAvatarPrefab);
			SingleAvatar.transform.localPosition=new Vector3(x,y,-7f);
			// Numbered items are named Avatar1 to Avatar10 and pass their number as a string,
			// which SingleAvatarCtrl uses as a Resources path.
			SingleAvatar.name="Avatar"+i;
			SingleAvatar.GetComponent<SingleAvatarCtrl>().UpdateAvatar(i+"");
			x+=200f;
		}
	}
	
	void OnCloseAnimCompletion()
	{
		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("LobbyScreen"));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Screen:LobbyScreen");
		Destroy(gameObject);
	}
	
}
