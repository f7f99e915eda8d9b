/*
 * Fills a profile panel with either the local player's data or a seated player's data, after
 * asking GameManager to fetch that profile. UpdateMyProfile and UpdatePlayerProfile each subscribe
 * a handler to onGetProfileSuccess and then request the profile, and the handler unsubscribes
 * itself on its first call. Both handlers fill the same labels, the three best-hand card sprites
 * and the avatar texture. The avatar starts as a bundled image and may later be replaced by a
 * coroutine download. PlayerId holds the profile being shown and decides whether a downloaded
 * picture is also cached on the local player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;


public class PlayerProfileCtrl : MonoBehaviour
{

    /// <summary>
    /// Set only by OnGetPlayerProfile from the table's player list. ProfileActionCtrl reads its
    /// tpId when sending a gift.
    /// </summary>
    public Player PlayerData;
    /// <summary>
    /// Id of the most recently requested profile. The download coroutines compare it with the local
    /// player's tpId before caching a texture.
    /// </summary>
    private string PlayerId;

	// Use this for initialization
	void Start () {

        // The AudioSource is only enabled here, never disabled, so with sound off it keeps
        // whatever enabled state the prefab has.
        if (GameManager.Instance.player.prefrences.soundOn)
        {
            transform.GetComponent<AudioSource>().enabled = true;
        }

        GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("PlayerProfilePanel"));
        GameAnalytics.NewDesignEvent("Panel:PlayerProfilePanel");
	}


    void OnGetOwnProfile()
    {
        // Unsubscribing first makes the handler run once per UpdateMyProfile call, even if the
        // panel was destroyed in the meantime.
        GameManager.Instance.onGetProfileSuccess -= OnGetOwnProfile;

        // Unity's overloaded equality makes a destroyed component compare equal to null, so a
        // reply that arrives after the panel closed stops here.
        if (this == null)
        {
            return;
        }

        PlayerId = GameManager.Instance.player.tpId;
        // On the player's own profile, the avatar edit button is shown and the chat and gift
        // actions are hidden.
        transform.FindChild("ProfileInfo/EditAvatarBtn").gameObject.SetActive(true);
        transform.FindChild("ActionsContainer").gameObject.SetActive(false);

        List<string> cardArr = new List<string>();

        // bestHand is a comma-separated list of sprite names. A null reference and the literal
        // text "null" both mean no hand.
        if (GameManager.Instance.player.bestHand != null && !GameManager.Instance.player.bestHand.Equals("null"))
        {
            if (GameManager.Instance.player.bestHand != null && GameManager.Instance.player.bestHand.Length > 0)
            {
                string[] tempArr = GameManager.Instance.player.bestHand.Split(",".ToCharArray());
                for (int i = 0; i < tempArr.Length; i++)
                {
                    cardArr.Add(tempArr[i]);
                }
            }
        }

        // With any cards, the first three entries become the card sprites; with none, each slot
        // shows the "Card" sprite. For example, "a,b,c" sets sprites a, b and c.
        if (cardArr.Count > 0)
        {
            transform.FindChild("PlayerGameInfo/Card1Sprite").GetComponent<UISprite>().spriteName = cardArr[0];
            transform.FindChild("PlayerGameInfo/Card2Sprite").GetComponent<UISprite>().spriteName = cardArr[1];
            transform.FindChild("PlayerGameInfo/Card3Sprite").GetComponent<UISprite>().spriteName = cardArr[2];
        }
        else
        {
            transform.FindChild("PlayerGameInfo/Card1Sprite").GetComponent<UISprite>().spriteName = "Card";
            transform.FindChild("PlayerGameInfo/Card2Sprite").GetComponent<UISprite>().spriteName = "Card";
            transform.FindChild("PlayerGameInfo/Card3Sprite").GetComponent<UISprite>().spriteName = "Card";
        }

        // The bundled avatar is set first so something always shows. The branches below can then
        // replace it with the social or the uploaded picture.
        transform.FindChild("ProfileInfo/ProfileTexture").GetComponent<UITexture>().mainTexture = Resources.Load("Avatar/" + GameManager.Instance.player.avatarId) as Texture;


        // A linked social id together with avatarId "-1" asks for the social picture: a cached
        // texture is reused, otherwise it is downloaded. Any other avatarId is parsed as an
        // integer. Values above 1000 name an uploaded image fetched from the app server, and lower
        // ids keep the bundled avatar set above.
        if (GameManager.Instance.player.fbId != null && !GameManager.Instance.player.fbId.Equals("null") && GameManager.Instance.player.avatarId.Equals("-1"))
        {
            if (GameManager.Instance.player.fb_texture != null)
            {
                transform.FindChild("ProfileInfo/ProfileTexture").GetComponent<UITexture>().mainTexture = GameManager.Instance.player.fb_texture;
            }
            else
            {
                StartCoroutine(GetOpponentFbPictureById(GameManager.Instance.player.fbId));
            }
        }
        else if (int.Parse(GameManager.Instance.player.avatarId) > 1000)
        {
            StartCoroutine(GetOpponentS3PictureById(GameManager.Instance.player.avatarId));
        }

        transform.FindChild("ProfileInfo/NameVAL").GetComponent<UILabel>().text = GameManager.Instance.player.name.ToUpper();
        transform.FindChild("ProfileInfo/BalanceVal").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(GameManager.Instance.player.chipsBal);
        transform.FindChild("ProfileInfo/LevelVal").GetComponent<UILabel>().text = string.Format("{0:n0}", GameManager.Instance.player.level);

        transform.FindChild("PlayerGameInfo/BestPotVal").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(GameManager.Instance.player.bestPot);
        transform.FindChild("PlayerGameInfo/HandPlayedValLabel").GetComponent<UILabel>().text = string.Format("{0:n0}", GameManager.Instance.player.handsPlayed);
        transform.FindChild("PlayerGameInfo/HandWonValLabel").GetComponent<UILabel>().text = string.Format("{0:n0}", GameManager.Instance.player.handsWon);
        float perc = 0;
        // The win rate is a whole percent. With no hands played or none won it stays 0, which also
        // avoids dividing by zero. For example, 7 won of 20 played gives 35%, and 1 of 3 gives
        // 33.33, rounded to 33%.
        if (GameManager.Instance.player.handsPlayed > 0 && GameManager.Instance.player.handsWon > 0)
        {
            perc = ((float)GameManager.Instance.player.handsWon / (float)GameManager.Instance.player.handsPlayed) * 100;
        }
        perc = Mathf.Round(perc);
        transform.FindChild("PlayerGameInfo/PercentValLabel").GetComponent<UILabel>().text = perc.ToString() + "%";

        GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "SelfProfileOpened", 0);
        GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:SelfProfileOpened");


    }

    public void UpdateMyProfile()
    {
        // Subscribing before the request means a reply raised during GetPlayerProfile itself is
        // still caught.
        GameManager.Instance.onGetProfileSuccess += OnGetOwnProfile;

        GameManager.Instance.GetPlayerProfile(GameManager.Instance.player.tpId);
    }

    /// <summary>
    /// Downloads the large public profile picture for a social id and shows it once the request
    /// completes. On error, the bundled avatar stays.
    /// </summary>
    IEnumerator GetOpponentFbPictureById(string fb_id)
    {
        string url = "http://graph.facebook.com/" + fb_id + "/picture?type=large";
        var www = new WWW(url);
        www.threadPriority = ThreadPriority.Normal;

        yield return www;

        if (www.error == null)
        {
            Texture2D texture = www.texture;
            transform.FindChild("ProfileInfo/ProfileTexture").GetComponent<UITexture>().mainTexture = texture;
            // The texture is cached on the local player only when the shown profile is their own,
            // so later openings skip the download.
            if (GameManager.Instance.player.tpId.Equals(PlayerId))
            {
                GameManager.Instance.player.fb_texture = texture;
            }
        }
        // Dispose runs on both success and error, after the texture has been taken.
        www.Dispose();
    }

    /// <summary>
    /// Same flow as the social download, but the image comes from
    /// "&lt;app_url&gt;/img/profc/&lt;id&gt;.png". It is also cached in fb_texture, the same field
    /// the social picture uses.
    /// </summary>
    IEnumerator GetOpponentS3PictureById(string id)
    {
        string url = GameManager.Instance.config.app_url + "/img/profc/" + id + ".png";
        var www = new WWW(url);
        www.threadPriority = ThreadPriority.Normal;

        yield return www;

        if (www.error == null)
        {
            Texture2D texture = www.texture;
            transform.FindChild("ProfileInfo/ProfileTexture").GetComponent<UITexture>().mainTexture = texture;
            if (GameManager.Instance.player.tpId.Equals(PlayerId))
            {
                GameManager.Instance.player.fb_texture = texture;
            }
        }
        www.Dispose();
    }

    void OnGetPlayerProfile()
    {

        GameManager.Instance.onGetProfileSuccess -= OnGetPlayerProfile;

        if (this == null)
        {
            return;
        }

        // The fetched profile is looked up by id in the table's player list, not read from the
        // reply. With no match, PlayerData keeps its previous value (null for a fresh panel), and
        // nothing is drawn while it is null.
        for (int i = 0; i < GameManager.Instance.table.players.Count; i++)
        {
            if (PlayerId.Equals(GameManager.Instance.table.players[i].tpId))
            {
                PlayerData = GameManager.Instance.table.players[i];
                break;
            }
        }

        if (PlayerData != null)
        {
            List<string> cardArr = new List<string>();
            if (PlayerData.bestHand != null && !PlayerData.bestHand.Equals("null"))
            {
                if (PlayerData.bestHand.Length > 0)
                {
                    string[] tempArr = PlayerData.bestHand.Split(",".ToCharArray());
                    for (int i = 0; i < tempArr.Length; i++)
                    {
                        cardArr.Add(tempArr[i]);
                    }
                }
            }

            if (cardArr.Count > 0)
            {
                transform.FindChild("PlayerGameInfo/Card1Sprite").GetComponent<UISprite>().spriteName = cardArr[0];
                transform.FindChild("PlayerGameInfo/Card2Sprite").GetComponent<UISprite>().spriteName = cardArr[1];
                transform.FindChild("PlayerGameInfo/Card3Sprite").GetComponent<UISprite>().spriteName = cardArr[2];
            }
            else
            {
                transform.FindChild("PlayerGameInfo/Card1Sprite").GetComponent<UISprite>().spriteName = "Card";
                transform.FindChild("PlayerGameInfo/Card2Sprite").GetComponent<UISprite>().spriteName = "Card";
                transform.FindChild("PlayerGameInfo/Card3Sprite").GetComponent<UISprite>().spriteName = "Card";
            }

            transform.FindChild("ProfileInfo/ProfileTexture").GetComponent<UITexture>().mainTexture = Resources.Load("Avatar/" + PlayerData.avatarId) as Texture;
            // Same avatar rule as for the own profile: the social picture for avatarId "-1" with a
            // linked id, an uploaded image for ids above 1000, and the bundled image otherwise.
            if (PlayerData.fbId != null && !PlayerData.fbId.Equals("null") && PlayerData.avatarId.Equals("-1"))
            {
                if (PlayerData.fb_texture != null)
                {
                    transform.FindChild("ProfileInfo/ProfileTexture").GetComponent<UITexture>().mainTexture = PlayerData.fb_texture;
                }
                else
                {
                    StartCoroutine(GetOpponentFbPictureById(PlayerData.fbId));
                }
            }
            else
            {
                int avatarNumber = int.Parse(PlayerData.avatarId);
                if (avatarNumber > 1000)
                {
                    StartCoroutine(GetOpponentS3PictureById(PlayerData.avatarId));
                }
            }

            transform.FindChild("ProfileInfo/NameVAL").GetComponent<UILabel>().text = PlayerData.name.ToUpper();
            
            // Zero or negative balances hide both the value and its label. Otherwise both are
            // shown again, so refilling the panel for another player restores them.
            if (PlayerData.chipsBal <= 0)
            {
                transform.FindChild("ProfileInfo/BalanceVal").gameObject.SetActive(false);
                transform.FindChild("ProfileInfo/BalanceLabel").gameObject.SetActive(false);
            }
            else
            {
                transform.FindChild("ProfileInfo/BalanceVal").gameObject.SetActive(true);
                transform.FindChild("ProfileInfo/BalanceLabel").gameObject.SetActive(true);
                transform.FindChild("ProfileInfo/BalanceVal").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(PlayerData.chipsBal);
            }
            
            transform.FindChild("ProfileInfo/LevelVal").GetComponent<UILabel>().text = string.Format("{0:n0}", PlayerData.level);

            transform.FindChild("PlayerGameInfo/BestPotVal").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(PlayerData.bestPot);
            transform.FindChild("PlayerGameInfo/HandPlayedValLabel").GetComponent<UILabel>().text = string.Format("{0:n0}", PlayerData.handsPlayed);
            transform.FindChild("PlayerGameInfo/HandWonValLabel").GetComponent<UILabel>().text = string.Format("{0:n0}", PlayerData.handsWon);

            float perc = 0;
            if (PlayerData.handsPlayed > 0 && PlayerData.handsWon > 0)
            {
                perc = ((float)PlayerData.handsWon / (float)PlayerData.handsPlayed) * 100;
            }
            perc = Mathf.Round(perc);
            transform.FindChild("PlayerGameInfo/PercentValLabel").GetComponent<UILabel>().text = perc.ToString() + "%";

            // Viewing yourself at the table hides the action buttons. Any other player gets them,
            // with chat and gift turned on explicitly, and the analytics event carries that
            // player's id.
            if (PlayerData.tpId.Equals(GameManager.Instance.player.tpId))
            {
                transform.FindChild("ActionsContainer").gameObject.SetActive(false);

                GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "SelfProfileOpened", 0);
                GameAnalytics.NewDesignEvent("TableScreen:TableActions:SelfProfileOpened");
            }
            else
            {
                transform.FindChild("ActionsContainer").gameObject.SetActive(true);

                GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", PlayerData.tpId + " ProfileOpened", 0);
                GameAnalytics.NewDesignEvent("TableScreen:TableActions:" + PlayerData.tpId + " ProfileOpened");

                transform.FindChild("ActionsContainer/SendMsgBtn").gameObject.SetActive(true);
                transform.FindChild("ActionsContainer/GiftBtn").gameObject.SetActive(true);

            }
        }
    }

    public void UpdatePlayerProfile(string player_id)
    {
        // Stored before the request, because OnGetPlayerProfile looks up the table player by this
        // id.
        PlayerId = player_id;

        GameManager.Instance.onGetProfileSuccess += OnGetPlayerProfile;

        GameManager.Instance.GetPlayerProfile(player_id);
    }


    void OnCloseAnimCompletion()
    {
        // The parent's name tells the lobby from the table, so the right screen is logged as
        // current before the panel is destroyed.
        if (transform.parent.name == "LobbyScreen(Clone)")
        {
            GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("LobbyScreen"));
            GameAnalytics.NewDesignEvent("Screen:LobbyScreen");
        }
        else
        {
            GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("TableScreen"));
            GameAnalytics.NewDesignEvent("Screen:TableScreen");
        }
        Destroy(gameObject);
    }

}
