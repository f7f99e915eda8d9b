/*
 * Routes clicks on the level-up panel's buttons by GameObject name. Close destroys the panel two
 * levels up, which runs LevelUpEffectCtrl.OnDestroy. Each share button passes its network key to
 * OnSharingSelection. Any other name does nothing.
 */
using UnityEngine;


public class LevelupSharingCtrl : MonoBehaviour {
	
	void Start () {
	
	}

    void OnClick() {
        switch (name) {
            case "CloseBtnTexture":
                Destroy(transform.parent.parent.gameObject);
                break;
            case "TwitterBtnTexture":
                transform.parent.parent.GetComponent<LevelUpEffectCtrl>().OnSharingSelection("twitter");
                break;
            case "FacebookBtnTexture":
                transform.parent.parent.GetComponent<LevelUpEffectCtrl>().OnSharingSelection("fb");
                break;
            case "WhatsAppBtnTexture":
                transform.parent.parent.GetComponent<LevelUpEffectCtrl>().OnSharingSelection("whatsapp");
                break;
        }

    }

}
