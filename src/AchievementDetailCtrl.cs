/*
 * Fills an achievement card detail view from a TpAchievement record and passes share requests for
 * it on to GameManager. Start shrinks the AchievementContain child to zero scale.
 * UpdateCardDetails stores the record, logs the open to both analytics services, and then sets the
 * pose images, rank labels, suit icons and name. OnSharingSelection reads the stored record, so
 * UpdateCardDetails must run before any share button is pressed; AchievementDetailOtpCtrl, on an
 * object two levels below, makes that call.
 */
using UnityEngine;

public class AchievementDetailCtrl : MonoBehaviour 
{
	/// <summary>
	/// Set by UpdateCardDetails and read by OnSharingSelection; it stays null until the first
	/// update.
	/// </summary>
	private TpAchievement TpAchievementData;
	

	// Use this for initialization
	void Start () {
		// The content starts at zero scale, so it is invisible until something else scales it up.
		transform.FindChild("AchievementContain").transform.localScale=new Vector3(0f,0f,0f);
	}
	
	/// <summary>
	/// Passes the share type string ("fb", "twitter" or "whatsapp" from the button handler),
	/// together with the stored card value, suit, name and message, to GameManager.
	/// </summary>
	public void OnSharingSelection(string type="fb")
	{
		GameManager.Instance.SocialShareAchievement(type,TpAchievementData.card_type,TpAchievementData.card_value,TpAchievementData.name,TpAchievementData.snap_msg);
	}
	
	public void UpdateCardDetails(TpAchievement data)
	{
		TpAchievementData=data;
		GameManager.Instance.GoogleAnalytics.LogEvent("AchievementsPanel", "AchievementsActions", TpAchievementData.id+" Opened", 0);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("AchievementsPanel:"+TpAchievementData.id+" Opened");
		

		// Both images get the same tint before the sprite name and the pose texture are replaced.
		transform.FindChild("AchievementContain/PlainPoseSprite").GetComponent<UISprite>().color=new Color(190f/250f,0f/250f,42f/250f);
		transform.FindChild("AchievementContain/PinkBoxTexture").GetComponent<UITexture>().color=new Color(190f/250f,0f/250f,42f/250f);

		// The sprite name and the Resources path under Poses both join value then suit; for
		// example, value "12" and type "H" give "12H".
		transform.FindChild("AchievementContain/PlainPoseSprite").GetComponent<UISprite>().spriteName=TpAchievementData.card_value+TpAchievementData.card_type;
		transform.FindChild("AchievementContain/PoseTexture").GetComponent<UITexture>().mainTexture=Resources.Load("Poses/"+TpAchievementData.card_value+TpAchievementData.card_type) as Texture;

		// Values "11" to "14" become the letters J, Q, K and A on both corner labels; any other
		// string, such as "7", is shown unchanged.
		switch(TpAchievementData.card_value)
		{
		case "11":
			transform.FindChild("AchievementContain/CardVal1").GetComponent<UILabel>().text="J";
			transform.FindChild("AchievementContain/CardVal").GetComponent<UILabel>().text="J";
			break;
		case "12":
			transform.FindChild("AchievementContain/CardVal1").GetComponent<UILabel>().text="Q";
			transform.FindChild("AchievementContain/CardVal").GetComponent<UILabel>().text="Q";
			break;
		case "13":
			transform.FindChild("AchievementContain/CardVal1").GetComponent<UILabel>().text="K";
			transform.FindChild("AchievementContain/CardVal").GetComponent<UILabel>().text="K";
			break;
		case "14":
			transform.FindChild("AchievementContain/CardVal1").GetComponent<UILabel>().text="A";
			transform.FindChild("AchievementContain/CardVal").GetComponent<UILabel>().text="A";
			break;
		default :
			transform.FindChild("AchievementContain/CardVal1").GetComponent<UILabel>().text=TpAchievementData.card_value;
			transform.FindChild("AchievementContain/CardVal").GetComponent<UILabel>().text=TpAchievementData.card_value;
			break;
		}

		// Only C and S set the labels to black; H and D leave the labels' current colour, and an
		// unknown type changes neither the icons nor the colour.
		switch(TpAchievementData.card_type)
		{
		    case "C":
		    	transform.FindChild("AchievementContain/CardType1").GetComponent<UITexture>().mainTexture=Resources.Load("Suite/Club") as Texture;
		        transform.FindChild("AchievementContain/CardType").GetComponent<UITexture>().mainTexture=Resources.Load("Suite/Club") as Texture;
		        transform.FindChild("AchievementContain/CardVal1").GetComponent<UILabel>().color=Color.black;
				transform.FindChild("AchievementContain/CardVal").GetComponent<UILabel>().color=Color.black;
		        break;
		    case "H":
			    transform.FindChild("AchievementContain/CardType1").GetComponent<UITexture>().mainTexture=Resources.Load("Suite/Heart") as Texture;
			    transform.FindChild("AchievementContain/CardType").GetComponent<UITexture>().mainTexture=Resources.Load("Suite/Heart") as Texture;
		        break;
		    case "S":
			    transform.FindChild("AchievementContain/CardType1").GetComponent<UITexture>().mainTexture=Resources.Load("Suite/Spade") as Texture;
			    transform.FindChild("AchievementContain/CardType").GetComponent<UITexture>().mainTexture=Resources.Load("Suite/Spade") as Texture;
			    transform.FindChild("AchievementContain/CardVal1").GetComponent<UILabel>().color=Color.black;
				transform.FindChild("AchievementContain/CardVal").GetComponent<UILabel>().color=Color.black;
		        break;
		    case "D":
			    transform.FindChild("AchievementContain/CardType1").GetComponent<UITexture>().mainTexture=Resources.Load("Suite/Diamond") as Texture;
			    transform.FindChild("AchievementContain/CardType").GetComponent<UITexture>().mainTexture=Resources.Load("Suite/Diamond") as Texture;
		        break;
		    default:
		        break;
		}

		transform.FindChild("AchievementContain/AchievementName").GetComponent<UILabel>().text=TpAchievementData.name.ToUpper();

		// Names of 13 characters or fewer are moved to a fixed local position, except on the
		// hearts 9 and hearts 12 cards, which keep the prefab position; longer names also keep
		// their position.
		if(TpAchievementData.name.Length<=13)
		{
			if(!(TpAchievementData.card_type=="H" && TpAchievementData.card_value=="9") && !(TpAchievementData.card_type=="H" && TpAchievementData.card_value=="12"))
			{
				transform.FindChild("AchievementContain/AchievementName").transform.localPosition=new Vector3(230f,-15f,0f);
			}
		}
	}
}
