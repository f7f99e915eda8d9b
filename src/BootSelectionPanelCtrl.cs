using UnityEngine;

/// <summary>
/// The boot-selection panel of the lobby and the VIP lobby. The panel and its buttons share this
/// script, as the invitation panel does: the panel offers, for GM.BOOT_MODE, the boots the config
/// allows (config.min_boot times Steps) on Boot1..Boot5, those the balance cannot cover
/// (boot * min_fact) hidden; a boot button asks for a table of that boot and closes the panel,
/// and CloseBtnTexture just closes it.
/// </summary>
public class BootSelectionPanelCtrl : MonoBehaviour {
	public static readonly long[] Steps = { 1, 5, 10, 50, 100 };

	void Start () {
		if(name != "BootSelectionPanel") {
			return;
		}
		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("BootSelectionPanel"));
		transform.FindChild("TitleLabel").GetComponent<UILabel>().text = GameManager.Instance.BOOT_MODE.ToUpper();
		for(int i = 0; i < Steps.Length; i++) {
			long boot = Steps[i] * GameManager.Instance.config.min_boot;
			Transform btn = transform.FindChild("Boot" + (i + 1));
			btn.FindChild("Label").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(boot);
			btn.gameObject.SetActive(boot * GameManager.Instance.config.min_fact <= GameManager.Instance.player.chipsBal);
		}
	}

	void OnClick () {
		if(name.StartsWith("Boot")) {
			long boot = Steps[int.Parse(name.Substring(4)) - 1] * GameManager.Instance.config.min_boot;
			GameManager.Instance.RoomJoinReq(GameManager.Instance.BOOT_MODE, boot.ToString());
			Destroy(transform.parent.gameObject);
		} else if(name == "CloseBtnTexture") {
			Destroy(transform.parent.gameObject);
		}
	}
}
