/*
 * Fills a player info panel's child widgets from GameManager.Instance.player and chooses its
 * profile picture. Start scales the picture particle by the camera's orthographic size, sets the
 * name, level and chip labels, then picks a texture. Ids 1 to 10 load a bundled texture from
 * Resources. Players with a Facebook id use the cached fb_texture or download their Graph picture,
 * and players without one use the cache or the app server's picture. Both download coroutines
 * store the result in player.fb_texture, so later calls reuse it. UpdateProfilePic repeats the
 * picture choice, and UpdateForLobby hides the stat widgets.
 */
using UnityEngine;
using System.Collections;

public class PlayerInfoCtrl : MonoBehaviour {

    void Start() {
        // Needs an active object named Camera; its orthographic size (half the view height) scales
        // the picture, e.g. startSize 0.4 with size 1.5 becomes 0.6.
        float orthoSize = GameObject.Find("Camera").GetComponent<Camera>().orthographicSize;
        transform.FindChild("ProfilePicture").GetComponent<ParticleSystem>().startSize *= orthoSize;
        // Labels are read from the shared player object once here; only the picture has a later
        // refresh path, through UpdateProfilePic.
        transform.FindChild("PlayerName").GetComponent<UILabel>().text = GameManager.Instance.player.name.ToUpper();
        transform.FindChild("Level").GetComponent<UILabel>().text = GameManager.Instance.player.level.ToString();
        transform.FindChild("Chips").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(GameManager.Instance.player.chipsBal);

        // avatarId must be an integer string, because int.Parse throws otherwise; e.g. "7" loads
        // Resources path Avatar/7, and a missing resource gives a null texture.
        if (int.Parse(GameManager.Instance.player.avatarId) > 0 && int.Parse(GameManager.Instance.player.avatarId) <= 10) {
            Texture texture = Resources.Load("Avatar/" + GameManager.Instance.player.avatarId) as Texture;
            // Assigning through sharedMaterial changes the material used by every renderer sharing
            // it, not just this one.
            transform.FindChild("ProfilePicture").GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = texture;
        } else {
            // A missing Facebook id may arrive as null or as the literal string "null"; both take
            // this branch.
            if (GameManager.Instance.player.fbId == null || GameManager.Instance.player.fbId.Equals("null")) {
                int intAvatarId = int.Parse(GameManager.Instance.player.avatarId);                
                // Here only ids above 1000 get a picture, e.g. "1005" with no cache fetches
                // app_url/img/prof/1005.jpg; ids 11 to 1000 or below 1 leave the picture
                // unchanged.
                if (intAvatarId > 1000) {                    
                    if (GameManager.Instance.player.fb_texture != null) {
                        transform.FindChild("ProfilePicture").GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = GameManager.Instance.player.fb_texture;
                    } else {
                        StartCoroutine(GetOpponentS3PictureById(GameManager.Instance.player.avatarId));
                    }
                }
            } else {
                int intAvatarId = int.Parse(GameManager.Instance.player.avatarId);
                if (intAvatarId >= 1 && intAvatarId <= 10) {
                    return;
                }

                // fb_texture holds the first successful download, so later calls skip the network.
                if (GameManager.Instance.player.fb_texture != null) {
                    transform.FindChild("ProfilePicture").GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = GameManager.Instance.player.fb_texture;
                } else {
                    StartCoroutine(GetOpponentFbPictureById(GameManager.Instance.player.fbId));
                }
            }
        }
    }

    /// <summary>
    /// Repeats Start's picture selection without touching labels or particle size, for use after
    /// avatarId, fbId or fb_texture change.
    /// </summary>
    public void UpdateProfilePic() {
        if (int.Parse(GameManager.Instance.player.avatarId) > 0 && int.Parse(GameManager.Instance.player.avatarId) <= 10) {
            Texture texture = Resources.Load("Avatar/" + GameManager.Instance.player.avatarId) as Texture;
            transform.FindChild("ProfilePicture").GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = texture;
            return;
        } else {
            if (GameManager.Instance.player.fbId == null || GameManager.Instance.player.fbId.Equals("null")) {
                int intAvatarId = int.Parse(GameManager.Instance.player.avatarId);
                if (intAvatarId > 1000) {
                    if (GameManager.Instance.player.fb_texture != null) {
                        transform.FindChild("ProfilePicture").GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = GameManager.Instance.player.fb_texture;
                    } else {
                        StartCoroutine(GetOpponentS3PictureById(GameManager.Instance.player.avatarId));
                    }
                }
            } else {
                int intAvatarId = int.Parse(GameManager.Instance.player.avatarId);
                if (intAvatarId >= 1 && intAvatarId <= 10) {
                    return;
                }

                if (GameManager.Instance.player.fb_texture != null) {
                    transform.FindChild("ProfilePicture").GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = GameManager.Instance.player.fb_texture;
                } else {
                    StartCoroutine(GetOpponentFbPictureById(GameManager.Instance.player.fbId));
                }
            }
        }
    }

    /// <summary>
    /// Hides the level, chip and VIP children and leaves the name and picture; each named child
    /// must exist, or SetActive is called on null and throws.
    /// </summary>
    public void UpdateForLobby() {
        transform.FindChild("StarTexture").gameObject.SetActive(false);
        transform.FindChild("Level").gameObject.SetActive(false);
        transform.FindChild("CoinTexture").gameObject.SetActive(false);
        transform.FindChild("Chips").gameObject.SetActive(false);
        transform.FindChild("VipDays").gameObject.SetActive(false);
        transform.FindChild("VipRemaining").gameObject.SetActive(false);
    }

    IEnumerator GetOpponentFbPictureById(string fb_id) {
        string url = "http://graph.facebook.com/" + fb_id + "/picture?type=large";
        WWW www = new WWW(url);
        www.threadPriority = ThreadPriority.Normal;
        // Suspends the coroutine until the request finishes.
        yield return www;
        // On error the cache and picture stay unchanged; the request is disposed in both cases.
        if (www.error == null) {
            GameManager.Instance.player.fb_texture = www.texture;
            transform.FindChild("ProfilePicture").GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = GameManager.Instance.player.fb_texture;
        }
        www.Dispose();
    }

    IEnumerator GetOpponentS3PictureById(string id) {
        string url = GameManager.Instance.config.app_url + "/img/prof/" + id + ".jpg";
        WWW www = new WWW(url);
        www.threadPriority = ThreadPriority.Normal;
        yield return www;
        if (www.error == null) {
            // The server picture shares the fb_texture cache with Facebook pictures.
            GameManager.Instance.player.fb_texture = www.texture;            
            transform.FindChild("ProfilePicture").GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = GameManager.Instance.player.fb_texture;
        }
        www.Dispose();
    }
}
