/*
 * Draws one language toggle as selected or deselected by switching two child sprites, and forwards
 * clicks to the parent LanguageCtrl. The toggle's GameObject name decides which saved language
 * code marks it selected at start, and it is the value passed upward on a click.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class LanguageOptCtrl : MonoBehaviour
{
    public bool IsSelected = false;

    // Use this for initialization
    void Start()
    {

        // IsSelected is only set true here. A name outside the four cases, or a saved code that
        // doesn't match, keeps the inspector value.
        switch (name)
        {
            case "EngToogleBtn":
                if (GameManager.Instance.player.prefrences.lang.Equals("en"))
                {
                    IsSelected = true;
                }
                break;

            case "HindiToogleBtn":
                if (GameManager.Instance.player.prefrences.lang.Equals("hi"))
                {
                    IsSelected = true;
                }
                break;

            case "GujratiToogleBtn":
                if (GameManager.Instance.player.prefrences.lang.Equals("gj"))
                {
                    IsSelected = true;
                }
                break;

            case "MarathiToogleBtn":
                if (GameManager.Instance.player.prefrences.lang.Equals("mh"))
                {
                    IsSelected = true;
                }
                break;
        }

        UpdateState();
    }

    public void UpdateState()
    {
        if (IsSelected)
        {
			transform.FindChild("SelectedSprite").gameObject.SetActive(true);
			transform.FindChild("DeselectedSprite").gameObject.SetActive(false);
        }
        else
        {
			transform.FindChild("DeselectedSprite").gameObject.SetActive(true);
			transform.FindChild("SelectedSprite").gameObject.SetActive(false);
        }
    }

    void OnClick()
    {
        // Clicking an already selected toggle does nothing, so a toggle can't be turned off
        // directly. It is cleared only when a sibling is chosen.
        if (IsSelected)
        {
            return;
        }

        GameManager.Instance.GoogleAnalytics.LogEvent("SettingsPanel", "SettingActions", name + " Clicked", 0);
        GameAnalytics.NewDesignEvent("SettingsPanel:SettingActions:" + name + " Clicked");


        IsSelected = !IsSelected;

        UpdateState();

        transform.parent.GetComponent<LanguageCtrl>().OnLanguageChange(name);
    }
}
