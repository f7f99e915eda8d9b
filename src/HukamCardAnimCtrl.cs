/*
 * Fills the front sprite from the table's hukumCardVal at start.
 */
using UnityEngine;

public class HukamCardAnimCtrl : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	  transform.FindChild("FrontCardSprite").GetComponent<UISprite>().spriteName = GameManager.Instance.table.hukumCardVal;
	}

  public void OnBlurCompletion(){
    // Once the blur ends, CardTexture is hidden and the back texture and front sprite are shown in
    // its place.
    transform.FindChild("CardTexture").gameObject.SetActive(false);
    transform.FindChild("BackCardTexture").gameObject.SetActive(true);
    transform.FindChild("FrontCardSprite").gameObject.SetActive(true);
  }	
}
