/*
 * Drives the loading screen from splash to login. A first launch shows a splash after one second
 * and swaps it for the game screen at four seconds, which starts a spinner and a net connection
 * check. A returning login skips straight to the login options. Google Play Games sign-in leads to
 * StartTheGame, which fetches the version, and the success callback then picks registration, a
 * returning login or a guest login from saved PlayerPrefs keys.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GooglePlayGames;

public class LoadingScreenController : MonoBehaviour
{

	/// <summary>
	/// Rotating loading captions, filled only when the splash ends, so the list stays empty on the
	/// returning-login path.
	/// </summary>
	List<string> LoadingTxt = new List<string>();
	/// <summary>
	/// Index into LoadingTxt. UpdateLoadingText advances it before use, so with five captions it
	/// shows entries 1, 2, 3, 4, 0 and repeats.
	/// </summary>
	int TxtCounter;

	// Use this for initialization
	void Start()
	{

		if (!GameManager.Instance.isUserLoggingAgain) {
			Invoke ("ShowSplashWithDelay", 1f);			
			Invoke ("ShowGameSplashScreen", 4f);

		} 
		else {
			transform.FindChild("GarrovanLogoTexture").gameObject.SetActive(false);
			transform.FindChild("GarrovanTxtTexture").gameObject.SetActive(false);
			transform.FindChild("GameCont").gameObject.SetActive(true);
			ShowLoginOption();
		}

		float landWidth = 1334;
		float landHeight = 750;
		// Scales the background to 1334 by 750 times 1.28, which gives about 1707.5 by 960 units.
		float upscaleFactor = 1.28f;
		transform.FindChild("GameCont/BgTexture").localScale = new Vector3(landWidth * upscaleFactor, landHeight * upscaleFactor, 1f);
		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("LoadingScreen"));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Screen:LoadingScreen");

	}

	void ShowSplashWithDelay(){
		transform.FindChild ("GarrovanLogoTexture").gameObject.SetActive (true);
		transform.FindChild ("GarrovanTxtTexture").gameObject.SetActive (true);
	}

	void ShowGameSplashScreen()
	{
		transform.FindChild ("GarrovanLogoTexture").gameObject.SetActive (false);
		transform.FindChild ("GarrovanTxtTexture").gameObject.SetActive (false);
		transform.FindChild ("GameCont").gameObject.SetActive (true);
		LoadingTxt.Add("Mixing the drinks");
		LoadingTxt.Add("Stacking the chips");
		LoadingTxt.Add("Shuffling the cards");
		LoadingTxt.Add("Calling friends over");			
		LoadingTxt.Add("Best Teen Patti... on the internet");

		Invoke("StartPreloader", 0.2f);
	}

	public void InitGPGS()
	{
		PlayGamesPlatform.DebugLogEnabled = true;

		PlayGamesPlatform.Activate();
		// Stays false when the session is authenticated but has no user id, so that case still
		// reaches Authenticate below.
		bool gpgsAuthComplete = false;
		if(PlayGamesPlatform.Instance.IsAuthenticated()) 
		{
			GameManager.Instance.GPGSUserID = PlayGamesPlatform.Instance.GetUserId();
			GameManager.Instance.GPGSUserDisplayName = PlayGamesPlatform.Instance.GetUserDisplayName();

			if (GameManager.Instance.GPGSUserID != null) 
			{
				gpgsAuthComplete = true;
				StartTheGame ();
			}
		}
			
		if(!PlayGamesPlatform.Instance.IsAuthenticated() || !gpgsAuthComplete)
		{
			// On success StartTheGame runs from the callback. On failure only an error message is
			// shown, and nothing further is started here.
			PlayGamesPlatform.Instance.Authenticate((bool success) => {
				if(success) 
				{					
					GameManager.Instance.GPGSUserID = PlayGamesPlatform.Instance.GetUserId();
					GameManager.Instance.GPGSUserDisplayName = PlayGamesPlatform.Instance.GetUserDisplayName();
					gpgsAuthComplete = true;
					StartTheGame ();
				} 
				else 
				{
					GameManager.Instance.ShowErrorMsg("Unable to login using Google Games", false);
				}
			});		
		}
	}

	public void StartTheGame()
	{
		// Subscribes before requesting the version so the success callback is already attached
		// when the request completes.
		GameManager.Instance.onGetVersionSuccess += GetVersionSuccess;
		GameManager.Instance.GetVersion();				
	}

	void GetVersionSuccess()
	{
		// With no stored player id the user is treated as new and registered. A non-empty stored
		// fb token takes the returning path, and anything else logs in as guest.
		if(!PlayerPrefs.HasKey("tp_player_id"))
		{
			GameManager.Instance.IsNewUser = true;
			GameManager.Instance.Registration("1");
		}
		else if(PlayerPrefs.HasKey("tp_player_fb_token") && PlayerPrefs.GetString("tp_player_fb_token").Length > 0)
		{
			GameManager.Instance.OnFbUserReturning();
		}
		else 
		{
			GameManager.Instance.Login("guest");			
		}
	}

	void OnFadeOutCompletion()
	{
		UpdateLoadingText();
	}
	void UpdateLoadingText()
	{
		TxtCounter++;
		if(TxtCounter >= LoadingTxt.Count)
		{
			TxtCounter = 0;
		}
		// Re-enables and resets both tweens and sets alpha to zero so the new caption fades in
		// from invisible.
		transform.FindChild ("GameCont/LoadingTxt").GetComponent<TweenAlpha> ().enabled = true;
		transform.FindChild ("GameCont/LoadingTxt").GetComponent<TweenAlphaCopy> ().enabled = true;
		transform.FindChild("GameCont/LoadingTxt").GetComponent<TweenAlpha>().Reset();
		transform.FindChild("GameCont/LoadingTxt").GetComponent<TweenAlphaCopy>().Reset();
		transform.FindChild("GameCont/LoadingTxt").GetComponent<UILabel>().text = LoadingTxt[TxtCounter].ToUpper();
		transform.FindChild("GameCont/LoadingTxt").GetComponent<UILabel>().alpha = 0f;
	}

	void StartPreloader()
	{
		transform.FindChild("GameCont/PreloaderTexture").GetComponent<Spin>().enabled = true;
		GameManager.Instance.CheckNetConnection();
	}

	public void ShowLoginOption()
	{
		// Guards against this component having been destroyed, since destroyed Unity objects
		// compare equal to null.
		if(this != null)
		{
			transform.FindChild ("GameCont").GetComponent<AudioSource>().enabled = true;
			transform.FindChild("GameCont/PreloaderTexture").gameObject.SetActive(false);

			transform.FindChild("GameCont/LoadingTxt").gameObject.SetActive(false);

			transform.FindChild("GameCont/LoginOptions").gameObject.SetActive(true);
		}
	}
}
