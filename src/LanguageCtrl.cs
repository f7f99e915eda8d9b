/*
 * Keeps one language choice among four toggle buttons that are direct children of this object.
 * Each LanguageOptCtrl child reports its click here by passing its GameObject name.
 * OnLanguageChange then turns the other three toggles off and maps that name to a language code.
 * Any code other than "en" brings up a coming-soon message.
 */
using UnityEngine;

public class LanguageCtrl : MonoBehaviour
{
    public string SelectedLang = "en";

    // Use this for initialization
    void Start()
    {
        // Seeds the choice from the saved player preferences, so the "en" default only holds until
        // Start runs.
        SelectedLang = GameManager.Instance.player.prefrences.lang;
    }

    /// <summary>
    /// The argument is the clicked toggle's name, not a language code. It is stored first and
    /// replaced by a code in the matching case. A name matching no case leaves SelectedLang holding
    /// the raw name, which also shows the coming-soon message.
    /// </summary>
    public void OnLanguageChange(string name)
    {
        SelectedLang = name;
        switch (SelectedLang)
        {
            case "EngToogleBtn":
                // The clicked toggle has already selected and drawn itself, so only its three
                // siblings are cleared here. Each must call UpdateState for its sprites to change.
                transform.FindChild("HindiToogleBtn").GetComponent<LanguageOptCtrl>().IsSelected = false;
                transform.FindChild("HindiToogleBtn").GetComponent<LanguageOptCtrl>().UpdateState();

                transform.FindChild("GujratiToogleBtn").GetComponent<LanguageOptCtrl>().IsSelected = false;
                transform.FindChild("GujratiToogleBtn").GetComponent<LanguageOptCtrl>().UpdateState();

                transform.FindChild("MarathiToogleBtn").GetComponent<LanguageOptCtrl>().IsSelected = false;
                transform.FindChild("MarathiToogleBtn").GetComponent<LanguageOptCtrl>().UpdateState();

                SelectedLang = "en";
                break;

            case "HindiToogleBtn":
                transform.FindChild("EngToogleBtn").GetComponent<LanguageOptCtrl>().IsSelected = false;
                transform.FindChild("EngToogleBtn").GetComponent<LanguageOptCtrl>().UpdateState();

                transform.FindChild("GujratiToogleBtn").GetComponent<LanguageOptCtrl>().IsSelected = false;
                transform.FindChild("GujratiToogleBtn").GetComponent<LanguageOptCtrl>().UpdateState();

                transform.FindChild("MarathiToogleBtn").GetComponent<LanguageOptCtrl>().IsSelected = false;
                transform.FindChild("MarathiToogleBtn").GetComponent<LanguageOptCtrl>().UpdateState();
                SelectedLang = "hi";
                break;

            case "GujratiToogleBtn":
                transform.FindChild("EngToogleBtn").GetComponent<LanguageOptCtrl>().IsSelected = false;
                transform.FindChild("EngToogleBtn").GetComponent<LanguageOptCtrl>().UpdateState();

                transform.FindChild("HindiToogleBtn").GetComponent<LanguageOptCtrl>().IsSelected = false;
                transform.FindChild("HindiToogleBtn").GetComponent<LanguageOptCtrl>().UpdateState();

                transform.FindChild("MarathiToogleBtn").GetComponent<LanguageOptCtrl>().IsSelected = false;
                transform.FindChild("MarathiToogleBtn").GetComponent<LanguageOptCtrl>().UpdateState();

                SelectedLang = "gj";
                break;

            case "MarathiToogleBtn":
                transform.FindChild("EngToogleBtn").GetComponent<LanguageOptCtrl>().IsSelected = false;
                transform.FindChild("EngToogleBtn").GetComponent<LanguageOptCtrl>().UpdateState();

                transform.FindChild("HindiToogleBtn").GetComponent<LanguageOptCtrl>().IsSelected = false;
                transform.FindChild("HindiToogleBtn").GetComponent<LanguageOptCtrl>().UpdateState();

                transform.FindChild("GujratiToogleBtn").GetComponent<LanguageOptCtrl>().IsSelected = false;
                transform.FindChild("GujratiToogleBtn").GetComponent<LanguageOptCtrl>().UpdateState();

                SelectedLang = "mh";
                break;

        }

        // Only English passes without a notice. For example, a click on HindiToogleBtn sets "hi"
        // and shows the message, and that toggle stays selected.
        if (SelectedLang != "en")
        {
            GameManager.Instance.ShowErrorMsg("Coming soon...", false);
        }
    }
}
