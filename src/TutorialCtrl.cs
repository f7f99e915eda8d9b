/*
 * Runs a four-page tutorial slider; the same script sits on the root object named "NUF" and on its
 * buttons, and acts by object name. On the root, Start sizes each page to the screen scaled by the
 * camera's orthographic size, places the pages side by side and stores that size in the static
 * Dimension. Buttons and the back key call MoveSlides, which tweens the root so page n sits at x =
 * -n × width. currentPage is static, shared by every instance and kept between tutorial runs, so
 * exits reset it to 0.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using GameAnalyticsSDK;
public class TutorialCtrl : MonoBehaviour {

	/// <summary>
	/// Shared page index, 0 to 3, read by every button and by the back key.
	/// </summary>
	private static int currentPage = 0;
	private static Vector3 Dimension;

	// Use this for initialization
	void Start () {
		if(name == "NUF") {
			GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("TutorialScreen"));
			GameAnalytics.NewDesignEvent("Screen:TutorialScreen");
		
			float width = Screen.width * GameObject.Find("Camera").GetComponent<Camera>().orthographicSize;
			float height = Screen.height * GameObject.Find("Camera").GetComponent<Camera>().orthographicSize;
		
			transform.FindChild("NUF1/ScalingTexture").transform.localScale = new Vector3(width,height,1);
			transform.FindChild("NUF2/ScalingTexture").transform.localScale = new Vector3(width,height,1);
			transform.FindChild("NUF3/ScalingTexture").transform.localScale = new Vector3(width,height,1);
			transform.FindChild("NUF4/ScalingTexture").transform.localScale = new Vector3(width,height,1);
		
			transform.FindChild("NUF1").transform.localPosition = new Vector3(0,0,0);
			transform.FindChild("NUF2").transform.localPosition = new Vector3(width,0,0);
			transform.FindChild("NUF3").transform.localPosition = new Vector3(width*2,0,0);
			transform.FindChild("NUF4").transform.localPosition = new Vector3(width*3,0,0);
		
			// The collider spans all four pages; with width 100, pages sit at 0, 100, 200, 300, so
			// the size is 400 and the center is 150.
			transform.GetComponent<BoxCollider>().size = new Vector3(width*4,height,1);
			transform.GetComponent<BoxCollider>().center = new Vector3((width*3)*0.5f,1,1);
		
			Dimension = new Vector3(width,height,1);
		}
	}

	public void OnBackKeyPress() {
		// Page 0 records the tutorial as declined ("0") before going to the lobby; page 1 leaves
		// without recording and resets the page.
		if(currentPage == 0) {
			GameManager.Instance.MarkTutorial("0");
			GameManager.Instance.UpdateScreen("lobbyScreen");
			Destroy(transform.parent.gameObject);
		}
		else if(currentPage == 1){
			GameManager.Instance.UpdateScreen("lobbyScreen");
			currentPage = 0;
			Destroy(transform.parent.gameObject);
		}
		else if(currentPage == 2 || currentPage == 3) {
			MoveSlides(false);
		}
	}

	void OnClick() {
		switch(name) {
		case "LetsPlayBtn":
			// Disabling its collider stops repeated taps from advancing the slides again.
			GetComponent<BoxCollider>().enabled = false;
			GameManager.Instance.GoogleAnalytics.LogEvent("TutorialScreen","TutorialActions","LetsGo",0);
			GameAnalytics.NewDesignEvent("TutorialScreen:TutorialActions:LetsGo");
			MoveSlides(true);
			GameManager.Instance.GoogleAnalytics.LogEvent("TutorialScreen","TutorialActions","NUF1",0);
			GameAnalytics.NewDesignEvent("TutorialScreen:TutorialActions:NUF1");
			break;
		case "DontWantBtn":
			GameManager.Instance.GoogleAnalytics.LogEvent("TutorialScreen","TutorialActions","Denied",0);
			GameAnalytics.NewDesignEvent("TutorialScreen:TutorialActions:Denied");
			GameManager.Instance.MarkTutorial("0");
			GameManager.Instance.UpdateScreen("lobbyScreen");
			Destroy(transform.parent.parent.parent.gameObject);
			break;
		case "NUF2NextBtn":
			MoveSlides(true);
			GameManager.Instance.GoogleAnalytics.LogEvent("TutorialScreen","TutorialActions","NUF2",0);
			GameAnalytics.NewDesignEvent("TutorialScreen:TutorialActions:NUF2");
			break;
		case "NUF3NextBtn":
			MoveSlides(true);
			GameManager.Instance.GoogleAnalytics.LogEvent("TutorialScreen","TutorialActions","NUF3",0);
			GameAnalytics.NewDesignEvent("TutorialScreen:TutorialActions:NUF3");
			break;
		case "NUF3BackBtn":
			MoveSlides(false);
			GameManager.Instance.GoogleAnalytics.LogEvent("TutorialScreen","TutorialActions","NUF2Back",0);
			GameAnalytics.NewDesignEvent("TutorialScreen:TutorialActions:NUF2Back");
			break;
		case "NUF4BackBtn":
			MoveSlides(false);
			GameManager.Instance.GoogleAnalytics.LogEvent("TutorialScreen","TutorialActions","NUF3Back",0);
			GameAnalytics.NewDesignEvent("TutorialScreen:TutorialActions:NUF3Back");
			break;
		case "NUF4PlayBtn":
			// A first-time player is marked done ("1") and sent straight into a Classic room;
			// others return to the lobby.
			if(!GameManager.Instance.player.nufCompleted) {
				GameManager.Instance.ReturningFromTutorial = true;
				GameManager.Instance.MarkTutorial("1");
				GameManager.Instance.RoomJoinReq("Classic",string.Empty);
			}
			else
				GameManager.Instance.UpdateScreen("lobbyScreen");
			// Reset because the static page index would otherwise carry into the next tutorial.
			currentPage = 0;
			Destroy(transform.parent.parent.parent.gameObject);
			break;
		case "NUF":
			MoveSlides(true);
			break;
		}
	}

	void MoveSlides(bool inNextDirection) {
		GameObject NUFobj = GameObject.Find("NUF");
		// Removes any running tween so only the new one moves the root.
		if(NUFobj.GetComponent<TweenPosition>() != null)
			Destroy(NUFobj.GetComponent<TweenPosition>());
		// Start point is taken before the page changes; moving from page 1 to 2 tweens from -width
		// to -2 × width over 0.8 s.
		float from = currentPage*Dimension.x*-1;
		if(inNextDirection) {
			currentPage++;
			// Past either end the index is clamped and no tween is added, so the slides stay put.
			if(currentPage > 3) {
				currentPage = 3;
				return;
			}
		}
		else {
			currentPage--;
			if(currentPage < 0) {
				currentPage = 0;
				return;
			}
		}
		float to = currentPage*Dimension.x*-1;
		TweenPosition tp = NUFobj.AddComponent<TweenPosition>();
		tp.from = new Vector3(from,0,0);
		tp.to = new Vector3(to,0,0);
		tp.duration = 0.8f;
		tp.method = UITweener.Method.EaseOut;
	}
}
