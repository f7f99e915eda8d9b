/*
 * Fills and runs one leaderboard row for a LeaderboardPlayer. UpdateWithData stores the entry and
 * sets its name, status colour, status label and a bundled avatar. ShowFbPic and CheckProfilePic
 * later swap the avatar for a Facebook or app-server picture loaded by coroutine, caching it in
 * the entry's fb_img. A click opens a join prompt in the lobby or sends a game invite elsewhere;
 * the name of the fifth ancestor tells the two screens apart.
 */
using UnityEngine;
using System.Collections;

public class LeaderboardPlayerCtrl : MonoBehaviour {

    /// <summary>
    /// Set only by UpdateWithData. The click and picture methods dereference it, so they throw if
    /// called before UpdateWithData.
    /// </summary>
    LeaderboardPlayer LbPlayerData;

	void Start () {
        
	}

    void OnClick() { 
        if (transform.parent.parent.parent.parent.parent.name == "LobbyScreen(Clone)") {
            // Only an online player seated at a table gets a join prompt. A table_id that is null
            // or the literal text "null" counts as no table.
            if (LbPlayerData.is_online && LbPlayerData.table_id != null && !LbPlayerData.table_id.Equals("null")) {
                string titleText = "Do you want to join " + LbPlayerData.player_name + "?";
                transform.parent.parent.parent.parent.parent.GetComponent<LobbyScreenCtrl>().ShowInviteReqPanel(LbPlayerData.player_name, LbPlayerData.table_id, titleText);
            } else {
                return;
            }
        } else {
            // Outside the lobby, a click invites this player to the local player's current table.
            GameManager.Instance.InviteForGame(LbPlayerData.player_id, GameManager.Instance.table.id);
        }
    }

    public void ShowProfile() {
        transform.parent.parent.parent.parent.parent.GetComponent<LobbyScreenCtrl>().ShowPlayerProfilePanel(false, LbPlayerData.player_id);
    }

    /// <summary>
    /// player_avatar_id must parse as an int, and ids 1 to 10 keep their bundled texture. With no
    /// Facebook id, only ids above 1000 are fetched from the app server; for example, 1500 loads
    /// img/profc/1500.png, while 11 to 1000 load nothing. Downloads start only while the third
    /// ancestor is active, because a coroutine cannot start on an inactive object.
    /// </summary>
    public void ShowFbPic(bool leaderboardData = true) {
        int avatarNumber = int.Parse(LbPlayerData.player_avatar_id);
        if (avatarNumber >= 1 && avatarNumber <= 10) {
            return;
        }

        if (leaderboardData) {
            if (LbPlayerData.player_fb_id == null || LbPlayerData.player_fb_id.Equals("null")) {
                if (avatarNumber > 1000) {
                    if (transform.parent.parent.parent.gameObject.activeSelf) {
                        StartCoroutine(GetOpponentS3PictureById(LbPlayerData.player_avatar_id));
                    }
                }
            } else {
                if (LbPlayerData.fb_img != null) {
                    transform.FindChild("PlayerTexture").GetComponent<UITexture>().mainTexture = LbPlayerData.fb_img;
                } else {
                    if (transform.parent.parent.parent.gameObject.activeSelf) {
                        StartCoroutine(GetOpponentFbPictureById(LbPlayerData.player_fb_id));
                    }
                }
            }
        } else {
            // With leaderboardData false, the local player's own Facebook picture is loaded,
            // whatever entry the row holds.
            StartCoroutine(GetOpponentFbPictureById(GameManager.Instance.player.fbId));
        }
    }

    public void UpdateWithData(LeaderboardPlayer data) {
        LbPlayerData = data;

        // ToUpper throws if player_name is null.
        transform.FindChild("PlayerName").GetComponent<UILabel>().text = LbPlayerData.player_name.ToUpper();

        // Offline shows grey OFFLINE. Online without a table shows yellow LOBBY. Online at a table
        // shows green JOIN and the invite button.
        if (LbPlayerData.is_online) {
            if (LbPlayerData.table_id == null  || LbPlayerData.table_id.Equals("null")) {
                transform.FindChild("InviteBtn").gameObject.SetActive(false);
                transform.FindChild("BgTexture").GetComponent<UITexture>().color = Color.yellow;
                transform.FindChild("Rank").GetComponent<UILabel>().text = "[ffffff]LOBBY[-]";
            } else {
                transform.FindChild("InviteBtn").gameObject.SetActive(true);
                transform.FindChild("BgTexture").GetComponent<UITexture>().color = Color.green;
                transform.FindChild("Rank").GetComponent<UILabel>().text = "[ffffff]JOIN[-]";
            }
        } else {
            transform.FindChild("InviteBtn").gameObject.SetActive(false);
            transform.FindChild("BgTexture").GetComponent<UITexture>().color = Color.gray;
            transform.FindChild("Rank").GetComponent<UILabel>().text = "[ffffff]OFFLINE[-]";
        }
        transform.FindChild("ChipsWon").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(LbPlayerData.chips_won);
        // The formatted chip count is written but the label is hidden.
        transform.FindChild("ChipsWon").gameObject.SetActive(false);
        // Loads Resources/Avatar/<id>. The as-cast yields null when no texture has that name.
        transform.FindChild("PlayerTexture").GetComponent<UITexture>().mainTexture = Resources.Load("Avatar/" + LbPlayerData.player_avatar_id) as Texture;
        // Outside the lobby the status label is overwritten with INVITE, matching the invite
        // branch in OnClick.
        if (transform.parent.parent.parent.parent.parent.name == "LobbyScreen(Clone)") {

        } else {
            transform.FindChild("Rank").GetComponent<UILabel>().text = "[ffffff]INVITE[-]";
        }
    }

    /// <summary>
    /// Unlike ShowFbPic, the 1 to 10 check applies only when a Facebook id exists, and there is no
    /// mode for the local player.
    /// </summary>
    public void CheckProfilePic() {

        if (LbPlayerData.player_fb_id == null || LbPlayerData.player_fb_id.Equals("null")) {
            int avatarNumber = int.Parse(LbPlayerData.player_avatar_id);
            if (avatarNumber > 1000) {
                if (transform.parent.parent.parent.gameObject.activeSelf) {
                    StartCoroutine(GetOpponentS3PictureById(LbPlayerData.player_avatar_id));
                }
            }
        } else {
            int avatarNumber = int.Parse(LbPlayerData.player_avatar_id);
            if (avatarNumber >= 1 && avatarNumber <= 10) {
                return;
            }
            if (LbPlayerData.fb_img != null) {
                transform.FindChild("PlayerTexture").GetComponent<UITexture>().mainTexture = LbPlayerData.fb_img;
            } else {
                if (transform.parent.parent.parent.gameObject.activeSelf) {
                    StartCoroutine(GetOpponentFbPictureById(LbPlayerData.player_fb_id));
                }
            }
        }
    }

    /// <summary>
    /// On success the texture is cached in the entry and shown. It is also stored as the local
    /// player's texture when the id matches theirs. On error the current texture stays. The request
    /// is disposed either way.
    /// </summary>
    IEnumerator GetOpponentFbPictureById(string fb_id) {
        string url = "http://graph.facebook.com/" + fb_id + "/picture?type=large";
        WWW www = new WWW(url);
        www.threadPriority = ThreadPriority.Normal;
        yield return www;
        if (www.error == null) {
            Texture2D texture = www.texture;
            if (LbPlayerData != null) {
                LbPlayerData.fb_img = texture;
            }
            if (GameManager.Instance.player.fbId != null && fb_id.Equals(GameManager.Instance.player.fbId)) {
                GameManager.Instance.player.fb_texture = texture;
            }

            transform.FindChild("PlayerTexture").GetComponent<UITexture>().mainTexture = texture;
        }
        www.Dispose();
    }

    /// <summary>
    /// The picture is fetched from the configured app_url. On success it is written into
    /// LbPlayerData.fb_img, so the entry must be set.
    /// </summary>
    IEnumerator GetOpponentS3PictureById(string id) {
        
        string url = GameManager.Instance.config.app_url + "/img/profc/" + id + ".png";

        WWW www = new WWW(url);
        www.threadPriority = ThreadPriority.Normal;
        yield return www;
        if (www.error == null) {
            LbPlayerData.fb_img = www.texture;
            transform.FindChild("PlayerTexture").GetComponent<UITexture>().mainTexture = LbPlayerData.fb_img;
        }
        www.Dispose();
    }
}
