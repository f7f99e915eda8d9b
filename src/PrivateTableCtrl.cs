/*
 * Drives the private-table creation panel. Awake sizes the boot slider from the player's chip
 * balance and the private-table config, and the slider then maps to a boot amount, a max bet and a
 * pot limit shown in labels. Variation buttons change SelectedVariation, and UpdateVariation
 * highlights the choice. OnCreateTable reads the fast-table checkbox and the boot label and sends
 * the join request through GameManager. OnCloseAnimCompletion logs the lobby screen and destroys
 * the panel.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class PrivateTableCtrl : MonoBehaviour {

	public string SelectedVariation = "Classic";
	public bool IsFastTable;
	public uint BootAmount;
	/// <summary>
	/// Chip balance times the configured percentage, rounded up to a multiple of
	/// private_table_data.round.
	/// </summary>
	private float max_boot;
	/// <summary>
	/// Number of slider positions, which is max_boot divided by multiple and truncated.
	/// </summary>
	private int Step;

	/// <summary>
	/// The slider's 0..1 value is split into Step-1 equal intervals, and the truncated interval
	/// index picks min_boot + multiple*index. For example, Step 5 gives a width of 0.25, so value
	/// 0.5 gives index 2; with min_boot 100 and multiple 50 the boot is 200.
	/// </summary>
	void OnSliderChange()
	{
		float stepWidth = 1f / (Step-1);

		float stepIndex = transform.FindChild("CreateTableCont/SetAmountCont/BootSlider").GetComponent<UISlider>().sliderValue / stepWidth;

		long bootValue = GameManager.Instance.config.private_table_data.min_boot + GameManager.Instance.config.private_table_data.multiple * (int)stepIndex;
		Debug.Log("---> " + bootValue);
		
		// At the left end the label shows min_boot directly.
		if(stepIndex == 0)
		{
			transform.FindChild("CreateTableCont/SetAmountCont/BootAmountVal").GetComponent<UILabel>().text = GameManager.Instance.config.private_table_data.min_boot.ToString();
		}
		else
		{
			transform.FindChild("CreateTableCont/SetAmountCont/BootAmountVal").GetComponent<UILabel>().text = bootValue.ToString();
		}


		// BootAmount is parsed back from the label text, so the label is the value OnCreateTable
		// later sends.
		BootAmount = uint.Parse(transform.FindChild("CreateTableCont/SetAmountCont/BootAmountVal").GetComponent<UILabel>().text);

		// Max bet is 128 times the boot and the pot limit is 1024 times the boot. A boot of 200
		// gives 25600 and 204800.
		transform.FindChild("CreateTableCont/SetAmountCont/MaxBetVal").gameObject.GetComponent<UILabel>().text = (BootAmount * 128u).ToString();
		transform.FindChild("CreateTableCont/SetAmountCont/PotlimitVal").gameObject.GetComponent<UILabel>().text = (BootAmount * 1024u).ToString();
	}

	/// <summary>
	/// Awake runs before Start, so the slider gets its step count before it is used. Example: with
	/// max_boot 10 percent, a balance of 12345 gives 1234.5. With round 500, Ceil(2.469) = 3 gives
	/// 1500, and with multiple 100 that makes Step 15.
	/// </summary>
	void Awake () {
		float ratio = GameManager.Instance.config.private_table_data.max_boot / 100f;
		max_boot = GameManager.Instance.player.chipsBal * ratio;

		max_boot = Mathf.Ceil(max_boot / GameManager.Instance.config.private_table_data.round) * GameManager.Instance.config.private_table_data.round;

		Step = (int)(max_boot / GameManager.Instance.config.private_table_data.multiple );
		GameManager.Instance.PT_SliderSteps = Step;
		transform.FindChild("CreateTableCont/SetAmountCont/BootSlider").GetComponent<UISlider>().numberOfSteps = GameManager.Instance.PT_SliderSteps;
	}

	/// <summary>
	/// Start sets the initial labels, repeats the Awake sizing of max_boot and Step, resets the
	/// selection to "Classic", non-fast and zero boot, and then calls UpdateVariation so the
	/// buttons match.
	/// </summary>
	void Start () {
		
		if(GameManager.Instance.player.prefrences.soundOn)
		{
			transform.GetComponent<AudioSource>().enabled = true;
		}

		GameManager.Instance.GoogleAnalytics.LogScreen (new AppViewHitBuilder().SetScreenName ("PrivateGamePanel"));
		GameAnalytics.NewDesignEvent ("Panel:PrivateGamePanel");


		// Before the slider moves, these labels use the config's max_bet and max_pot as
		// multipliers of min_boot instead of the fixed 128 and 1024 used in OnSliderChange.
		transform.FindChild("CreateTableCont/SetAmountCont/MaxBetVal").gameObject.GetComponent<UILabel>().text = 
			(GameManager.Instance.config.max_bet * GameManager.Instance.config.private_table_data.min_boot).ToString();
		transform.FindChild("CreateTableCont/SetAmountCont/PotlimitVal").gameObject.GetComponent<UILabel>().text = 
			(GameManager.Instance.config.max_pot * GameManager.Instance.config.private_table_data.min_boot).ToString();

		transform.FindChild("CreateTableCont/SetAmountCont/BootAmountVal").gameObject.GetComponent<UILabel>().text = GameManager.Instance.config.private_table_data.min_boot.ToString();

		float ratio = GameManager.Instance.config.private_table_data.max_boot / 100f;
		max_boot = GameManager.Instance.player.chipsBal * ratio;
		
		max_boot = Mathf.Ceil(max_boot / GameManager.Instance.config.private_table_data.round) * GameManager.Instance.config.private_table_data.round;

		Step = (int)(max_boot / GameManager.Instance.config.private_table_data.multiple );
		SelectedVariation = "Classic";
		IsFastTable = false;
		BootAmount = 0;
        UpdateVariation();
	}


	/// <summary>
	/// Only "CreateTableBtn" shows the create container; any other action shows the history
	/// container.
	/// </summary>
	public void OnAction(string action)
	{
		if(action.Equals("CreateTableBtn"))
		{
			transform.FindChild("CreateTableCont").gameObject.SetActive(true);
			transform.FindChild("HistoryCont").gameObject.SetActive(false);
		}
		else
		{
			transform.FindChild("CreateTableCont").gameObject.SetActive(false);
			transform.FindChild("HistoryCont").gameObject.SetActive(true);
		}
	}


	/// <summary>
	/// The values are read at click time, so the boot label must hold text that uint.Parse accepts.
	/// </summary>
	public void OnCreateTable()
	{
		IsFastTable = transform.FindChild("CreateTableCont/ActionCont/Checkbox").GetComponent<UICheckbox>().isChecked;
		BootAmount = uint.Parse(transform.FindChild("CreateTableCont/SetAmountCont/BootAmountVal").GetComponent<UILabel>().text);
		GameManager.Instance.PrivateRoomJoinReq(SelectedVariation, IsFastTable, BootAmount);
	}

	public void OnBuyChips()
	{
		transform.parent.GetComponent<LobbyScreenCtrl>().ShowStorePanel();
	}

	/// <summary>
	/// Each case turns on OnState for the chosen button and OffState for the other three; a value
	/// matching no case leaves every button as it was.
	/// </summary>
	public void UpdateVariation()
	{
		switch(SelectedVariation)
		{
		case "Classic":
			transform.FindChild("CreateTableCont/VariationCont/ClassicBtn/OnState").gameObject.SetActive(true);
			transform.FindChild("CreateTableCont/VariationCont/ClassicBtn/OffState").gameObject.SetActive(false);
			transform.FindChild("CreateTableCont/VariationCont/JokerBtn/OnState").gameObject.SetActive(false);
			transform.FindChild("CreateTableCont/VariationCont/JokerBtn/OffState").gameObject.SetActive(true);
			transform.FindChild("CreateTableCont/VariationCont/HukamBtn/OnState").gameObject.SetActive(false);
			transform.FindChild("CreateTableCont/VariationCont/HukamBtn/OffState").gameObject.SetActive(true);
			transform.FindChild("CreateTableCont/VariationCont/MuflisBtn/OnState").gameObject.SetActive(false);
			transform.FindChild("CreateTableCont/VariationCont/MuflisBtn/OffState").gameObject.SetActive(true);
			break;
		
		case "Joker":
			transform.FindChild("CreateTableCont/VariationCont/ClassicBtn/OnState").gameObject.SetActive(false);
			transform.FindChild("CreateTableCont/VariationCont/ClassicBtn/OffState").gameObject.SetActive(true);
			transform.FindChild("CreateTableCont/VariationCont/JokerBtn/OnState").gameObject.SetActive(true);
			transform.FindChild("CreateTableCont/VariationCont/JokerBtn/OffState").gameObject.SetActive(false);
			transform.FindChild("CreateTableCont/VariationCont/HukamBtn/OnState").gameObject.SetActive(false);
			transform.FindChild("CreateTableCont/VariationCont/HukamBtn/OffState").gameObject.SetActive(true);
			transform.FindChild("CreateTableCont/VariationCont/MuflisBtn/OnState").gameObject.SetActive(false);
			transform.FindChild("CreateTableCont/VariationCont/MuflisBtn/OffState").gameObject.SetActive(true);
			break;

		case "Hukam":
			transform.FindChild("CreateTableCont/VariationCont/ClassicBtn/OnState").gameObject.SetActive(false);
			transform.FindChild("CreateTableCont/VariationCont/ClassicBtn/OffState").gameObject.SetActive(true);
			transform.FindChild("CreateTableCont/VariationCont/JokerBtn/OnState").gameObject.SetActive(false);
			transform.FindChild("CreateTableCont/VariationCont/JokerBtn/OffState").gameObject.SetActive(true);
			transform.FindChild("CreateTableCont/VariationCont/HukamBtn/OnState").gameObject.SetActive(true);
			transform.FindChild("CreateTableCont/VariationCont/HukamBtn/OffState").gameObject.SetActive(false);
			transform.FindChild("CreateTableCont/VariationCont/MuflisBtn/OnState").gameObject.SetActive(false);
			transform.FindChild("CreateTableCont/VariationCont/MuflisBtn/OffState").gameObject.SetActive(true);
			break;
		case "Muflis":
			transform.FindChild("CreateTableCont/VariationCont/ClassicBtn/OnState").gameObject.SetActive(false);
			transform.FindChild("CreateTableCont/VariationCont/ClassicBtn/OffState").gameObject.SetActive(true);
			transform.FindChild("CreateTableCont/VariationCont/JokerBtn/OnState").gameObject.SetActive(false);
			transform.FindChild("CreateTableCont/VariationCont/JokerBtn/OffState").gameObject.SetActive(true);
			transform.FindChild("CreateTableCont/VariationCont/HukamBtn/OnState").gameObject.SetActive(false);
			transform.FindChild("CreateTableCont/VariationCont/HukamBtn/OffState").gameObject.SetActive(true);
			transform.FindChild("CreateTableCont/VariationCont/MuflisBtn/OnState").gameObject.SetActive(true);
			transform.FindChild("CreateTableCont/VariationCont/MuflisBtn/OffState").gameObject.SetActive(false);
			break;
		}
	}
	

	/// <summary>
	/// After Destroy runs, this controller and its panel are gone, so nothing should call into it
	/// again.
	/// </summary>
	private void OnCloseAnimCompletion () 
	{
		GameManager.Instance.GoogleAnalytics.LogScreen (new AppViewHitBuilder().SetScreenName ("LobbyScreen"));
		GameAnalytics.NewDesignEvent ("Screen:LobbyScreen");

		Destroy(this.gameObject);
	}
	
}
