/*
 * Represents one avatar choice. UpdateFbAvatar shows the player's cached Facebook texture or
 * downloads the profile picture, and UpdateAvatar loads a numbered image from Resources. A click
 * logs the choice and applies AvatarId as the player's avatar.
 */
using UnityEngine;
using System.Collections;

public class SingleAvatarCtrl : MonoBehaviour {

	/// <summary>
	/// Holds either a Facebook id or a number string from "1" to "10", set by the two update
	/// methods.
	/// </summary>
	private string AvatarId;

	void Start () {
		
	}
	
	public void UpdateFbAvatar(string fbId){
		AvatarId=fbId;
		if(GameManager.Instance.player.fb_texture!=null){
			transform.FindChild("AvatarTexture").GetComponent<UITexture>().mainTexture=GameManager.Instance.player.fb_texture;
		}else
		{
			StartCoroutine(GetFbPictureById(AvatarId));
		}
	}
	
	public void UpdateAvatar(string id)
	{
		AvatarId=id;
		transform.FindChild("AvatarTexture").GetComponent<UITexture>().mainTexture=Resources.Load("Avatar/"+AvatarId) as Texture;
	}
	
	void OnClick()
	{
		// An id longer than four characters is treated as the Facebook one and sent as "-1", while
		// "1" to "10" pass unchanged. Because the field itself is overwritten, later clicks send
		// "-1" as well.
		if(AvatarId.Length>4)
		{
			AvatarId="-1";
		}
		
		GameManager.Instance.GoogleAnalytics.LogEvent("ChangeAvatarPanel", "ChangeAvatarActions", AvatarId+" AvatarChanged", 0);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ChangeAvatarPanel:"+AvatarId+" AvatarChanged");
		
		GameManager.Instance.player.avatarId=AvatarId;
		GameManager.Instance.ChangePlayerAvatar(AvatarId);
	}
	
	/// <summary>
	/// Requests the large profile picture for the id from the Facebook Graph API and disposes of
	/// the request afterwards.
	/// </summary>
	IEnumerator GetFbPictureById(string fb_id)
	{
		string url = "http://graph.facebook.com/" + fb_id + "/picture?type=large";
		WWW www = new WWW(url);
		yield return www;

		// The texture is replaced only when the download succeeded.
		if(www.error==null)
		{
			transform.FindChild("AvatarTexture").GetComponent<UITexture>().mainTexture=www.texture;
		}
		www.Dispose();
	}
}
