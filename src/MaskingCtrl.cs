/*
 * On start, chooses a texture for this object's particle renderer by the GameObject's exact name:
 * a Resources asset, the inspector-set tex, or an image downloaded by id; any other name changes
 * nothing.
 */
using UnityEngine;
using System.Collections;

public class MaskingCtrl : MonoBehaviour {

	public Texture2D tex;

	// Use this for initialization
	void Start () {
		if(name.Equals("Particle System1")){
            // sharedMaterial is the material asset itself, so every renderer using it shows the
            // new texture.
            GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = Resources.Load("Cards/Joker") as Texture;
        }else if(name.Equals("Particle System2")){
			GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = Resources.Load("Avatar/1") as Texture;
		}else if(name.Equals("Particle System3")){
			GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = tex;
		}else if(name.Equals("Particle System4")){
			StartCoroutine(GetOpponentFbPictureById("4"));
		}else if(name.Equals("Particle System5")){
			StartCoroutine(GetOpponentFbPictureById("6"));
		}
	}

	private IEnumerator GetOpponentFbPictureById(string fb_id)
	{
		var url = "http://graph.facebook.com/"+fb_id+"/picture";
		var www = new WWW(url);
		www.threadPriority = ThreadPriority.Normal;
		// Suspends the coroutine until the download ends.
		yield return www;

		// On error the material keeps its previous texture.
		if(www.error == null){
			GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture = www.texture;
		}
		www.Dispose();
	}
}
