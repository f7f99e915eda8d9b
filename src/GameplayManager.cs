/*
 * Drives the table screen of a card game. Start sets up the table's look, the dealer, the
 * first-time tips and a 20 s host poll. The public methods are then called as game events and
 * button presses arrive, and they open, slide and close panels, play sounds and run short
 * animations. Almost every panel is an NGUI child made from a prefab and held in a private field,
 * and opening one usually calls CloseOpendPanel first, which slides each open panel away with
 * SpringPosition and its OnCloseAnimCompletion callback. Player actions and the shared table,
 * player and preference state all go through GameManager.Instance. Widgets are found by fixed
 * child paths, and timed steps are started by Invoke with a method name, so those child names and
 * method names must stay as they are.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using SimpleJSON;
using GameAnalyticsSDK;

/// <summary>
/// Each prefab field is paired with a private field that holds the live instance. A field that is
/// null, or whose object Unity has already destroyed, means that piece is not on screen, and the
/// Remove and IsAnyPanelOpened methods rely on this.
/// </summary>
public class GameplayManager : MonoBehaviour
{

    /* global panel objects */
    public GameObject CountDownAnimPrefab;
    /// <summary>
    /// Only one countdown exists at a time. AddCountDownAnimation creates one only while this field
    /// is null, and RemoveCountDownAnimation destroys it.
    /// </summary>
    private GameObject CountDownAnimPanel;

    /* in game achievement popup */
    public GameObject InGameAchievementPopupPrefab;

    /* chat panel */
    public GameObject ChatPanelPrefab;
    /// <summary>
    /// Set by the ChatBtn branch of OnTopBarAction. UpdateChatHistory passes new messages on only
    /// while this field holds a live panel.
    /// </summary>
    private GameObject ChatPanel;

    /* store panel */
    public GameObject StorePanelPrefab;
    /// <summary>
    /// Named "Store" when created. RemoveStorePanel, the last step of CloseOpendPanel, slides it
    /// away instead of destroying it here.
    /// </summary>
    private GameObject StorePanel;

    /* in game achievement popup panel */
    private GameObject InGameAchievementPopup;

    /* win player animation */
    public GameObject WinAnimationPrefab;

    /* Side show panel */
    public GameObject SideShowPanelPrefab;
    /// <summary>
    /// Holds either a real side show request or a message-only panel, and SideShowCtrl.for_msg
    /// tells them apart. CloseOpendPanel declines the request only for the first kind.
    /// </summary>
    private GameObject SideShowPanel;

    /* All In */
    public GameObject AllInPanelPrefab;
    /// <summary>
    /// While this is set, CloseOpendPanel calls Pack before sliding the panel away.
    /// RemoveAllInPanel slides it away without packing.
    /// </summary>
    private GameObject AllInPanel;

    /* invite request panel */
    public GameObject InviteReqPanelPrefab;
    /// <summary>
    /// Opened from the host poll result. It slides between y -1020 and -820, far below where the
    /// other panels start.
    /// </summary>
    private GameObject InviteReqPanel;

    /* information panel */
    public GameObject InfoPanelPrefab;
    private GameObject InfoPanel;

    /* dealer chat */
    public GameObject DealerChatPrefab;
    /// <summary>
    /// At most one dealer line is kept: AddDealerChat destroys the old one. AddGameBackMenu slides
    /// it back up because the menu uses the same top slot.
    /// </summary>
    private GameObject DealerChat;

    /* Game back menu */
    public GameObject BackMenuPrefab;
    /// <summary>
    /// When another panel opens, CloseOpendPanel closes this menu through its own
    /// GameBackMenuCtrl.RemoveMe. Pressing the back button again replaces it at once.
    /// </summary>
    private GameObject GameBackMenu;

    /* gift panel */
    public GameObject GiftPanelprefab;
    private GameObject GiftPanel;

    /* profile panel */
    public GameObject ProfilePanelprefab;
    private GameObject ProfilePanel;

    /* invite panel */
    public GameObject InvitePanelPrefab;
    private GameObject InvitePanel;

    /* sultan invite panel */
    public GameObject SultanInvitePanelPrefab;
    private GameObject SultanInvitePanel;

    /* deal cards anim */
    public GameObject CardDistAnimPrefab;
    /// <summary>
    /// Lives from AddCardDistributionAnim until OnCardDistAnimCompleted, which destroys it and then
    /// draws the dealt cards.
    /// </summary>
    private GameObject CardDistAnim;

    /* dealer panel */
    public GameObject DealerPanelPrefab;
    private GameObject DealerPanel;

    /* error popup */
    public GameObject MsgPopupPrefab;
    private GameObject MsgPopup;

    /* tooltip popup */
    public GameObject ToolTipPopupPrefab;
    /// <summary>
    /// Built from MsgPopupPrefab, not ToolTipPopupPrefab. Only one exists at a time, and each
    /// AddTipMsgpopup call replaces it.
    /// </summary>
    private GameObject TipMsgPopup;

    /* achievement details panel */
    public GameObject AchievementDetailedPrefab;
    /// <summary>
    /// Destroyed directly, with no slide, by RemoveInGameAchievementPopup and RemoveSideShowPanel.
    /// </summary>
    private GameObject AchievementDetailedPanel;

    /* texture to display card */
    public Texture2D CardTexture;

    /* prefabs for game play animations */
    public GameObject TrailAnimPrefab;
    public GameObject BetAnimPrefab;
    public GameObject LevelUpStarAnimPrefab;
    public GameObject LevelUpAnimPrefab;
    public GameObject HukamCardAnimPrefab;
    /// <summary>
    /// Only the latest Hukam card added is kept here, and that is the one RemoveHukamCardAnimation
    /// destroys.
    /// </summary>
    private GameObject HukamCardAnim;
    /// <summary>
    /// Public, but managed here: AddLevelUpAnimation destroys any previous instance before adding a
    /// new one, so at most one plays through this field.
    /// </summary>
    public GameObject LevelUpAnim;

    /* game play sounds */
    public AudioClip TimerSnd;
    /// <summary>
    /// Both timer clips play on the Table child's AudioSource, not on this object's source. Fast
    /// tables get the short clip.
    /// </summary>
    public AudioClip TimerShortSnd;
    public AudioClip SeeCardSnd;
    public AudioClip PackedSnd;
    public AudioClip RevealCardSnd;
    public AudioClip WinMeSnd;
    public AudioClip TurnStartSnd;
    public AudioClip OppTurnStartSnd;
    public AudioClip SideShowSnd;
    public AudioClip BootSnd;
    public AudioClip BombSnd;

    /// <summary>
    /// PlaySound chooses these clips by the gift id strings "1" to "13" and "15". An id of "14" has
    /// no case and plays nothing.
    /// </summary>
    public AudioClip Gift1Snd;
    public AudioClip Gift2Snd;
    public AudioClip Gift3Snd;
    public AudioClip Gift4Snd;
    public AudioClip Gift5Snd;
    public AudioClip Gift6Snd;
    public AudioClip Gift7Snd;
    public AudioClip Gift8Snd;
    public AudioClip Gift9Snd;
    public AudioClip Gift10Snd;
    public AudioClip Gift11Snd;
    public AudioClip Gift12Snd;
    public AudioClip Gift13Snd;
    public AudioClip Gift15Snd;

    /* counter for judging first time joined table */
    public int CanShowSeeBtn = -1;
    /// <summary>
    /// Loaded in Start from the tp_acted_first_time preference. It is false when the stored int is
    /// 0 or the key is missing, since PlayerPrefs.GetInt returns 0 then, and true for any other
    /// value.
    /// </summary>
    public bool PlayerActedFirstTime = false;

    /* user top_up prompt timers */
    public int UserTipCounter = 0;

    /* Big Win effect */
    public GameObject BigWinEffectPrefab;
    /// <summary>
    /// Parented to this object's parent rather than to this object. RemoveBigWinEffect destroys it
    /// three seconds after it is added.
    /// </summary>
    private GameObject BigWinEffect;

    /* Use this for setting objects */
    void Start()
    {

        // Order matters in a few places here. The private-table tint runs after the variation tint
        // so that it wins. The tip list is rebuilt before the delayed AddToolTipPopup reads it.
        // The host poll and the first tip are scheduled by name through Invoke.
        Debug.Log("---- Variation " + GameManager.Instance.table.variation);
        // This object's great-grandparent must carry a Camera for the watcher notice anchor. The
        // two top-bar anchors use the scene object named Camera instead.
        Camera cam = this.transform.parent.parent.parent.GetComponent<Camera>();
        this.transform.FindChild("WatcherNotification").GetComponent<UIAnchor>().uiCamera = cam;
        this.transform.FindChild("TopBarCont/LeftAnchor").GetComponent<UIAnchor>().uiCamera = GameObject.Find("Camera").GetComponent<Camera>();
        this.transform.FindChild("TopBarCont/RightAnchor").GetComponent<UIAnchor>().uiCamera = GameObject.Find("Camera").GetComponent<Camera>();

        // The bomb count label is filled once on join. None of the refresh methods in this class,
        // UpdateTopBarDetail included, touch it again.
        this.transform.FindChild("GameControl/BombBtn/Count").GetComponent<UILabel>().text = GameManager.Instance.player.bomb_count.ToString() ;

        // VIP subscribers on VIP or AllIn tables get the single full background texture, and its
        // left and right halves are switched off. Everyone else keeps the prefab's background.
        if (GameManager.Instance.player.vipSubscription.is_vip)
        {
            if (GameManager.Instance.table.variation == "VIP" || GameManager.Instance.table.variation == "AllIn")
            {
                this.transform.FindChild("BgContainer/BgTexture").gameObject.SetActive(true);
                this.transform.FindChild("BgContainer/BgTextureLeft").gameObject.SetActive(false);
                this.transform.FindChild("BgContainer/BgTextureRight").gameObject.SetActive(false);
            }
        }

        /* changing table color according to variation */
        if (GameManager.Instance.table.variation.Equals("Classic"))
        {
            // Each known variation parses a fixed HTML color and tints TableTextureRight with it.
            // A variation not listed in this chain keeps the prefab's tint.
            Color color = new Color();
            ColorUtility.TryParseHtmlString("#25742C", out color);
            this.transform.FindChild("TableTextureRight").GetComponent<UITexture>().color = color;
        }
        else if (GameManager.Instance.table.variation.Equals("Joker"))
        {
            Color color = new Color();
            ColorUtility.TryParseHtmlString("#7A45A1", out color);
            this.transform.FindChild("TableTextureRight").GetComponent<UITexture>().color = color;
        }
        else if (GameManager.Instance.table.variation.Equals("Muflis"))
        {
            Color color = new Color();
            ColorUtility.TryParseHtmlString("#888888", out color);
            this.transform.FindChild("TableTextureRight").GetComponent<UITexture>().color = color;
        }
        else if (GameManager.Instance.table.variation.Equals("Hukam"))
        {
            Color color = new Color();
            ColorUtility.TryParseHtmlString("#7B6543", out color);
            this.transform.FindChild("TableTextureRight").GetComponent<UITexture>().color = color;
        }
        else if (GameManager.Instance.table.variation.Equals("Fast"))
        {
            Color color = new Color();
            ColorUtility.TryParseHtmlString("#2C5EB0", out color);
            this.transform.FindChild("TableTextureRight").GetComponent<UITexture>().color = color;
        }
        else if(GameManager.Instance.table.variation.Equals("VIP") || GameManager.Instance.table.variation.Equals("AllIn"))
        {
            // VIP and AllIn tables share one tint.
            Color color = new Color();
            ColorUtility.TryParseHtmlString("#19A8D7", out color);
            this.transform.FindChild("TableTextureRight").GetComponent<UITexture>().color = color;
        }       


        /* changing table color according to private table */
        if (GameManager.Instance.table.is_private_table)
        {
            // Because this runs after the variation chain, a private table always shows this tint,
            // whatever its variation.
            Color color = new Color();
            ColorUtility.TryParseHtmlString("#B91818", out color);
            this.transform.FindChild("TableTextureRight").GetComponent<UITexture>().color = color;    
        }
        // Counts the tables joined in this session. The new-user tip check below needs it to equal
        // 1, and the switch_table branch of BackMenuAction takes one back off.
        GameManager.Instance.PlayerGameCounter++;
        if (PlayerPrefs.GetInt("tp_acted_first_time") == 0)
        {
            PlayerActedFirstTime = false;
        }
        else
        {
            PlayerActedFirstTime = true;
        }
        // The join is logged to both analytics services under the same names.
        GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "TableJoined", 0);
        GameAnalytics.NewDesignEvent("TableScreen:TableActions:TableJoined");
        UpdateTopBarDetail();
        // Players who joined as watchers skip the guide. Everyone else sees the info panel, and
        // AddInfoPanel(true) closes it after five seconds.
        if (!GameManager.Instance.player.join_via_watcher)
        {
            /* showing info panel for 5 sec. to guide users */
            AddInfoPanel(true);
        }
        GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("TableScreen"));
        GameAnalytics.NewDesignEvent("Screen:TableScreen");

        /* initializing dealer and gifts */
        this.transform.FindChild("DealerTexture").GetComponent<UITexture>().mainTexture = Resources.Load("Dealer/" + GameManager.Instance.table.dealerId) as Texture;
        // Dealer art is loaded from Resources by dealer id, and Resources.Load returns null for an
        // id with no asset, which leaves the texture empty. Id 1 moves left by 40 and id 3 by 10.
        // Ids 2, 4 and 5 sit at x 0, and any other id keeps the prefab's position. OnDealerChange
        // repeats this table, so the two must be kept in step.
        this.transform.FindChild("DealerTexture").transform .localScale = new Vector3(256f, 256f, 0f);
        if (GameManager.Instance.table.dealerId.Equals("1"))
        {
            this.transform.FindChild("DealerTexture").transform.localPosition = new Vector3(-40, 195f, -2f);
        }
        else if (GameManager.Instance.table.dealerId.Equals("2"))
        {
            this.transform.FindChild("DealerTexture").transform.localPosition = new Vector3(0, 195f, -2f);
        }
        else if (GameManager.Instance.table.dealerId.Equals("3"))
        {
            this.transform.FindChild("DealerTexture").transform.localPosition = new Vector3(-10, 195f, -2f);
        }
        else if (GameManager.Instance.table.dealerId.Equals("4"))
        {
            this.transform.FindChild("DealerTexture").transform.localPosition = new Vector3(0, 195f, -2f);
        }
        else if (GameManager.Instance.table.dealerId.Equals("5"))
        {
            this.transform.FindChild("DealerTexture").transform.localPosition = new Vector3(0, 195f, -2f);
        }
        // The tip list lives on GameManager and is refilled on every table join. Clearing it first
        // keeps it at six entries instead of twelve after a second join. AddToolTipPopup indexes
        // these entries by UserTipCounter, so their order is part of its logic: 0 is the seat, 1
        // the blind bet, 2 the raise, 3 seeing cards, 4 the seen bet and 5 the show.
        GameManager.Instance.DealerChatMessages.PlayerTip.Clear();

        NewUserTip tooltip1 = new NewUserTip();
        tooltip1.xPos = 0;
        tooltip1.yPos = -37;
        tooltip1.tipMsg = "This is you";
        GameManager.Instance.DealerChatMessages.PlayerTip.Add(tooltip1);

        NewUserTip tooltip2 = new NewUserTip();
        tooltip2.xPos = 340;
        tooltip2.yPos = -205;
        tooltip2.tipMsg = "Let's Bet without seeing your cards";
        GameManager.Instance.DealerChatMessages.PlayerTip.Add(tooltip2);

        NewUserTip tooltip3 = new NewUserTip();
        tooltip3.xPos = 215;
        tooltip3.yPos = -230;
        tooltip3.tipMsg = "Raise your bet amount";
        GameManager.Instance.DealerChatMessages.PlayerTip.Add(tooltip3);

        NewUserTip tooltip4 = new NewUserTip();
        tooltip4.xPos = 0;
        tooltip4.yPos = -210;
        tooltip4.tipMsg = "Let's see your cards";
        GameManager.Instance.DealerChatMessages.PlayerTip.Add(tooltip4);

        NewUserTip tooltip5 = new NewUserTip();
        tooltip5.xPos = 340;
        tooltip5.yPos = -205;
        tooltip5.tipMsg = "Let's bet with seen cards";        
        GameManager.Instance.DealerChatMessages.PlayerTip.Add(tooltip5);

        NewUserTip tooltip6 = new NewUserTip();
        tooltip6.xPos = 480;
        tooltip6.yPos = -200;
        tooltip6.tipMsg = "Show your cards to see who wins";
        GameManager.Instance.DealerChatMessages.PlayerTip.Add(tooltip6);
        // Starts the host poll 20 s after joining. CheckHostConnection schedules the next poll 20
        // s after each request that succeeds.
        Invoke("CheckConnectionWithHost", 20f);

        /* here checking if it is new user then we should start dealer message after every action, 5 sec delay */
        if (GameManager.Instance.IsNewUser && GameManager.Instance.PlayerGameCounter == 1 && GameManager.Instance.player.handsPlayed < 1)
        {
            // Only for a new user on the first table of the session with no hands played. The
            // first tip appears five seconds after joining.
            Invoke("AddToolTipPopup", 5f);
        }

        /* fetching variation texture */
        this.transform.FindChild("VariationTexture").GetComponent<UITexture>().mainTexture = Resources.Load("Variations/" + GameManager.Instance.table.variation) as Texture;
    }

    // add win effect while playing effect
    public void AddBigWinEffect()
    {
        BigWinEffect = NGUITools.AddChild(this.transform.parent.gameObject, BigWinEffectPrefab);
        this.BigWinEffect.transform.FindChild("BigEffect").transform.localPosition = new Vector3(5f, -99f, -200f);
        this.BigWinEffect.transform.FindChild("BigEffect").transform.localEulerAngles = new Vector3(270f, 0f, 0f);
        this.BigWinEffect.transform.FindChild("BigEffect").transform.localScale = new Vector3(400f, 100f, 400f);
        
        // Particle start sizes are multiplied by the orthographic size of the scene's Camera, so
        // an orthographicSize of 1 leaves the authored size and 2 doubles it. Both the main system
        // and its BigWinCoins child are scaled the same way.
        this.BigWinEffect.transform.FindChild("BigEffect").GetComponent<ParticleSystem>().startSize *= GameObject.Find("Camera").GetComponent<Camera>().orthographicSize;
        this.BigWinEffect.transform.FindChild("BigEffect/BigWinCoins").GetComponent<ParticleSystem>().startSize *= GameObject.Find("Camera").GetComponent<Camera>().orthographicSize;
       
        // RemoveBigWinEffect is called by name after three seconds and also clears the field.
        Invoke("RemoveBigWinEffect", 3f);
    }

    // remove big wind effect
    private void RemoveBigWinEffect()
    {
        Debug.Log("** RemoveBigWinEffect");
        Destroy(this.BigWinEffect);
        BigWinEffect = null;
    }


    /* show invite panel for sultan to invite user for playing */
    public void ShowSultanInvitePanel()
    {
        // Both the ordinary panels and the achievement popup are cleared before an invite panel
        // opens. The panel starts below at y -405 and springs to the target already set on its
        // prefab, and CloseOpendPanel later finds it through this field.
        CloseOpendPanel();
        RemoveInGameAchievementPopup();

        SultanInvitePanel = NGUITools.AddChild(this.gameObject, SultanInvitePanelPrefab);
        SultanInvitePanel.name = "SultanInvite";
        SultanInvitePanel.transform.localPosition = new Vector3(0f, -405f, -500f);
        SultanInvitePanel.GetComponent<SpringPosition>().enabled = true;
    }

    /* invite panel display */
    public void ShowInvitePanel()
    {
        // Same steps as the Sultan invite: clear other panels, start at y -405 and spring to the
        // prefab's target.
        CloseOpendPanel();
        RemoveInGameAchievementPopup();

        InvitePanel = NGUITools.AddChild(this.gameObject, InvitePanelPrefab);
        InvitePanel.transform.localPosition = new Vector3(0f, -405f, -500f);
        InvitePanel.GetComponent<SpringPosition>().enabled = true;
    }

    /* add achievement details panel */
    public void AddAchievementDetailedPanel(TpAchievement data)
    {
        // The small achievement popup slides down with the drawer sound, as in
        // RemoveInGameAchievementPopup, but an existing details panel is not destroyed here.
        CloseOpendPanel();

        if (InGameAchievementPopup != null)
        {
            if (GameManager.Instance.player.prefrences.soundOn)
            {
                this.InGameAchievementPopup.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
                this.InGameAchievementPopup.transform.GetComponent<AudioSource>().Play();
            }

            InGameAchievementPopup.GetComponent<SpringPosition>().target = new Vector3(-420f, -550f, 0f);
            InGameAchievementPopup.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
            InGameAchievementPopup.GetComponent<SpringPosition>().enabled = true;
        }

        // The details control is filled from data only after the panel has been added as a child.
        AchievementDetailedPanel = NGUITools.AddChild(this.gameObject, AchievementDetailedPrefab);
        AchievementDetailedPanel.transform.localPosition = new Vector3(0f, 0f, -7f);
        AchievementDetailedPanel.GetComponent<AchievementDetailCtrl>().UpdateCardDetails(data);
    }

    // add level up animation
    private void AddLevelUpAnimation()
    {

        // Replaces any level-up animation that is still playing. The winner text depth is set to 0
        // before the animation is added, and the top bar is refreshed afterwards to show the new
        // level.
        if (LevelUpAnim != null)
        {
            Destroy(LevelUpAnim);
        }

        this.transform.FindChild("Table").GetComponent<GameTableCtrl>().UpdateWinnerTextDepth(0);

        LevelUpAnim = NGUITools.AddChild(this.gameObject, LevelUpAnimPrefab);
        UpdateTopBarDetail();
    }


    // show hukam card on middle/center on the table
    public void AddHukamCardAnimation()
    {
        // Each call adds a new card at the table centre at 0.6 scale. Only the latest one is
        // remembered for removal.
        HukamCardAnim = NGUITools.AddChild(this.gameObject, HukamCardAnimPrefab);
        HukamCardAnim.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
        HukamCardAnim.transform.localPosition = new Vector3(0f, 0f, -1f);
    }

    // remove hukam card from center of table
    public void RemoveHukamCardAnimation()
    {
        Destroy(HukamCardAnim);
        HukamCardAnim = null;
    }

    /* update chat panel data */
    public void UpdateChatHistory()
    {
        // Does nothing while no chat panel is open.
        if (ChatPanel != null)
        {
            ChatPanel.transform.GetComponent<ChatPanelCtrl>().UpdateOnNewMessage();
        }
    }

    /* levelup level star anim completed */
    public void LevelupStarAnimCompleted()
    {
        // Turns on the star glow, the particles and the progress fill effect together.
        // ResetLevelupAnim turns them all off one second later and refreshes the top bar.
        this.transform.FindChild("TopBarCont/LeftAnchor/LevelDetail/StarGlowSprite").GetComponent<UISpriteAnimation>().enabled = true;
        this.transform.FindChild("TopBarCont/LeftAnchor/LevelDetail/Particle System").gameObject.SetActive(true);
        this.transform.FindChild("TopBarCont/LeftAnchor/LevelDetail/LevelProgressBar/FillAnimCont").gameObject.SetActive(true);
        Invoke("ResetLevelupAnim", 1f);
    }

    // reset level up animation
    private void ResetLevelupAnim()
    {
        this.transform.FindChild("TopBarCont/LeftAnchor/LevelDetail/Particle System").gameObject.SetActive(false);
        // Reset rewinds the sprite animation before it is disabled, so the next level-up starts
        // from the first frame.
        this.transform.FindChild("TopBarCont/LeftAnchor/LevelDetail/StarGlowSprite").GetComponent<UISpriteAnimation>().Reset();
        this.transform.FindChild("TopBarCont/LeftAnchor/LevelDetail/StarGlowSprite").GetComponent<UISpriteAnimation>().enabled = false;
        this.transform.FindChild("TopBarCont/LeftAnchor/LevelDetail/LevelProgressBar/FillAnimCont").gameObject.SetActive(false);

        UpdateTopBarDetail();
    }

    // player level up from server
    public void OnPlayerLevelUp()
    {
        // The animation runs only for a level above 1. A level of 1 or less is logged and ignored.
        if (GameManager.Instance.player.level > 1)
        {
            AddLevelUpAnimation();
        }
        else
        {
            Debug.Log("** Need to check level up value, something went worng here.. **");
        }
    }

    public void PlaySound(string action)
    {
        // Nothing plays while the player has sound off. Two AudioSources are used: the one on this
        // object plays one clip at a time, so each new clip replaces the last, and the one on the
        // Table child carries the turn timer.
        if (!GameManager.Instance.player.prefrences.soundOn)
        {
            return; 
        }
        // Actions are plain strings. Gift ids are also action names, so SendGiftToPlayer passes
        // its gift id straight in. Any name not listed falls to default and plays nothing.
        switch (action)
        {
            case "bomb":
                this.transform.GetComponent<AudioSource>().clip = this.BombSnd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "boot":
                this.transform.GetComponent<AudioSource>().clip = this.BootSnd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "win":
                // A win, and both turn-start sounds, first pause and disable the Table source,
                // which stops any running timer sound before the new clip plays.
                this.transform.FindChild("Table").GetComponent<AudioSource>().Pause();
                this.transform.FindChild("Table").GetComponent<AudioSource>().enabled = false;
                this.transform.GetComponent<AudioSource>().clip = this.WinMeSnd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "pack":
                this.transform.GetComponent<AudioSource>().clip = this.PackedSnd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "reveal":
                this.transform.GetComponent<AudioSource>().clip = this.RevealCardSnd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "turn_start":
                this.transform.FindChild("Table").GetComponent<AudioSource>().Pause();
                this.transform.FindChild("Table").GetComponent<AudioSource>().enabled = false;
                this.transform.GetComponent<AudioSource>().clip = this.TurnStartSnd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "opp_turn_start":
                this.transform.FindChild("Table").GetComponent<AudioSource>().Pause();
                this.transform.FindChild("Table").GetComponent<AudioSource>().enabled = false;
                this.transform.GetComponent<AudioSource>().clip = this.OppTurnStartSnd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "see_card":
                this.transform.GetComponent<AudioSource>().clip = this.SeeCardSnd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "side_show":
                this.transform.GetComponent<AudioSource>().clip = this.SideShowSnd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "all_in":
                // all_in reuses the side show clip.
                this.transform.GetComponent<AudioSource>().clip = this.SideShowSnd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "timer":
                // The timer is the only action that writes to the Table source. It switches that
                // source back on after win or a turn start has turned it off.
                if (GameManager.Instance.table.variation.Equals("Fast"))
                {
                    this.transform.FindChild("Table").GetComponent<AudioSource>().clip = this.TimerShortSnd;
                }
                else
                {
                    this.transform.FindChild("Table").GetComponent<AudioSource>().clip = this.TimerSnd;
                }
                        
                this.transform.FindChild("Table").GetComponent<AudioSource>().enabled = true;
                this.transform.FindChild("Table").GetComponent<AudioSource>().Play();
                break;
            case "1":
                this.transform.GetComponent<AudioSource>().clip = this.Gift1Snd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "2":
                this.transform.GetComponent<AudioSource>().clip = this.Gift2Snd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "3":
                this.transform.GetComponent<AudioSource>().clip = this.Gift3Snd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "4":
                this.transform.GetComponent<AudioSource>().clip = this.Gift4Snd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "5":
                this.transform.GetComponent<AudioSource>().clip = this.Gift5Snd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "6":
                this.transform.GetComponent<AudioSource>().clip = this.Gift6Snd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "7":
                this.transform.GetComponent<AudioSource>().clip = this.Gift7Snd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "8":
                this.transform.GetComponent<AudioSource>().clip = this.Gift8Snd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "9":
                this.transform.GetComponent<AudioSource>().clip = this.Gift9Snd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "10":
                this.transform.GetComponent<AudioSource>().clip = this.Gift10Snd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "11":
                this.transform.GetComponent<AudioSource>().clip = this.Gift11Snd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "12":
                this.transform.GetComponent<AudioSource>().clip = this.Gift12Snd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "13":
                this.transform.GetComponent<AudioSource>().clip = this.Gift13Snd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;
            case "15":
                this.transform.GetComponent<AudioSource>().clip = this.Gift15Snd;
                this.transform.GetComponent<AudioSource>().enabled = true;
                this.transform.GetComponent<AudioSource>().Play();
                break;

            default:
                break;
        }
    }


    /* dealer changed notification here.. */
    public void OnDealerChange(string changed_by, string dealer_id)
    {
        // Dealer art and position follow the same id table as Start.
        this.transform.FindChild("DealerTexture").GetComponent<UITexture>().mainTexture = Resources.Load("Dealer/" + dealer_id) as Texture;
        this.transform.FindChild("DealerTexture").transform.localScale = new Vector3(256f, 256f, 0f);
        if (dealer_id.Equals("1"))
        {
            this.transform.FindChild("DealerTexture").transform.localPosition = new Vector3(-40, 195f, -2f);
        }
        else if (dealer_id.Equals("2"))
        {
            this.transform.FindChild("DealerTexture").transform.localPosition = new Vector3(0, 195f, -2f);
        }
        else if (dealer_id.Equals("3"))
        {
            this.transform.FindChild("DealerTexture").transform.localPosition = new Vector3(-10, 195f, -2f);
        }
        else if (dealer_id.Equals("4"))
        {
            this.transform.FindChild("DealerTexture").transform.localPosition = new Vector3(0, 195f, -2f);
        }
        else if (dealer_id.Equals("5"))
        {
            this.transform.FindChild("DealerTexture").transform.localPosition = new Vector3(0, 195f, -2f);
        }
        // The changer's name is looked up by tpId in the table's player list. If no player
        // matches, %NAME is replaced with an empty string.
        string changed_by_name = string.Empty;
        for (int i = 0; i < GameManager.Instance.table.players.Count; i++)
        {
            if (GameManager.Instance.table.players[i].tpId.Equals(changed_by))
            {
                changed_by_name = GameManager.Instance.table.players[i].name;
                break;
            }
        }
        string msg = GameManager.Instance.DealerChatMessages.DealerChange.Replace("%NAME", changed_by_name);
        AddDealerChat(msg, 0);
        UpdateTopBarDetail();
    }

    /* action on GameControl bar */
    public void OnGameControlAction(string actionName)
    {
        // Blind and Chaal both bet the table's current bet value. Show and SideShow both call
        // ShowCards with 0, while Bomb calls it with 1. SeeCardBtn only asks to see the cards.
        switch (actionName)
        {
            case "BlindBtn":
                GameManager.Instance.Bet(GameManager.Instance.table.currentBetVal);
                break;

            case "ChaalBtn":
                GameManager.Instance.Bet(GameManager.Instance.table.currentBetVal);
                break;

            case "PackBtn":
                GameManager.Instance.Pack();
                break;

            case "SeeCardBtn":
                GameManager.Instance.SeeCards();
                break;

            case "ShowBtn":
                GameManager.Instance.ShowCards(GameManager.Instance.table.currentBetVal, 0);
                break;

            case "SideShowBtn":
                GameManager.Instance.ShowCards(GameManager.Instance.table.currentBetVal, 0);
                break;

            case "BombBtn":
                GameManager.Instance.ShowCards(GameManager.Instance.table.currentBetVal, 1);
                break;

            default:
                break;
        }
        // After a bet, pack, side show or bomb, the control bar is hidden and every button's
        // position, alpha and scale tween is reset to its start, so the buttons animate in again
        // the next time the bar appears. SeeCardBtn and ShowBtn leave the bar up. A button added
        // to the bar needs a line in all three reset groups.
        if (actionName.Equals("BlindBtn") || actionName.Equals("ChaalBtn") || actionName.Equals("PackBtn")
            || actionName.Equals("SideShowBtn") || actionName.Equals("BombBtn"))
        {
            this.transform.FindChild("GameControl").gameObject.SetActive(false);
            this.transform.FindChild("GameControl/IncreaseBtn").GetComponent<TweenPosition>().Reset();
            this.transform.FindChild("GameControl/DecreaseBtn").GetComponent<TweenPosition>().Reset();
            this.transform.FindChild("GameControl/PackBtn").GetComponent<TweenPosition>().Reset();
            this.transform.FindChild("GameControl/ShowBtn").GetComponent<TweenPosition>().Reset();
            this.transform.FindChild("GameControl/SideShowBtn").GetComponent<TweenPosition>().Reset();
            this.transform.FindChild("GameControl/ChaalBtn").GetComponent<TweenPosition>().Reset();
            this.transform.FindChild("GameControl/BlindBtn").GetComponent<TweenPosition>().Reset();
            this.transform.FindChild("GameControl/BombBtn").GetComponent<TweenPosition>().Reset();
            this.transform.FindChild("GameControl/BuyBombBtn").GetComponent<TweenPosition>().Reset();

            this.transform.FindChild("GameControl/IncreaseBtn").GetComponent<TweenAlpha>().Reset();
            this.transform.FindChild("GameControl/DecreaseBtn").GetComponent<TweenAlpha>().Reset();
            this.transform.FindChild("GameControl/PackBtn").GetComponent<TweenAlpha>().Reset();
            this.transform.FindChild("GameControl/ShowBtn").GetComponent<TweenAlpha>().Reset();
            this.transform.FindChild("GameControl/SideShowBtn").GetComponent<TweenAlpha>().Reset();
            this.transform.FindChild("GameControl/ChaalBtn").GetComponent<TweenAlpha>().Reset();
            this.transform.FindChild("GameControl/BlindBtn").GetComponent<TweenAlpha>().Reset();
            this.transform.FindChild("GameControl/BombBtn").GetComponent<TweenAlpha>().Reset();
            this.transform.FindChild("GameControl/BuyBombBtn").GetComponent<TweenAlpha>().Reset();

            this.transform.FindChild("GameControl/IncreaseBtn").GetComponent<TweenScale>().Reset();
            this.transform.FindChild("GameControl/DecreaseBtn").GetComponent<TweenScale>().Reset();
            this.transform.FindChild("GameControl/PackBtn").GetComponent<TweenScale>().Reset();
            this.transform.FindChild("GameControl/ShowBtn").GetComponent<TweenScale>().Reset();
            this.transform.FindChild("GameControl/SideShowBtn").GetComponent<TweenScale>().Reset();
            this.transform.FindChild("GameControl/ChaalBtn").GetComponent<TweenScale>().Reset();
            this.transform.FindChild("GameControl/BlindBtn").GetComponent<TweenScale>().Reset();
            this.transform.FindChild("GameControl/BombBtn").GetComponent<TweenScale>().Reset();
            this.transform.FindChild("GameControl/BuyBombBtn").GetComponent<TweenScale>().Reset();
        }
    }

    /* call when card dist. anim completed */
    public void OnCardDistAnimCompleted()
    {
        // The real cards are drawn only after the dealing animation has been destroyed.
        Destroy(CardDistAnim);
        CardDistAnim = null;
        this.transform.FindChild("Table").GetComponent<GameTableCtrl>().UpdateCardsOnTable();
        // CanShowSeeBtn starts at -1, so it reads 0 after the first deal on this table and goes up
        // by one with each deal after that.
        CanShowSeeBtn++;
    }


    /* update the top bar details */
    public void UpdateTopBarDetail()
    {
        // Fills the balance, level, xp and xp-to-next-level labels from the player data. The three
        // numbers use thousands separators, so 12345 shows as 12,345.
        this.transform.FindChild("TopBarCont/CenterAnchor/ChipsDetail/Balance").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(GameManager.Instance.player.chipsBal);
        this.transform.FindChild("TopBarCont/LeftAnchor/LevelDetail/LevelVal").GetComponent<UILabel>().text = string.Format("{0:n0}", GameManager.Instance.player.level);
        this.transform.FindChild("TopBarCont/LeftAnchor/LevelDetail/PointsLabel").GetComponent<UILabel>().text = string.Format("{0:n0}", GameManager.Instance.player.xp);
        this.transform.FindChild("TopBarCont/LeftAnchor/LevelDetail/LevelUpInVal").GetComponent<UILabel>().text = string.Format("{0:n0}", GameManager.Instance.player.levelup_xp_in);
        // Progress is xp divided by xp plus the remaining xp less one, and the 1f makes the
        // division floating point. For xp 300 and levelup_xp_in 101 it gives 300 / (100 + 300) =
        // 0.75, and at levelup_xp_in 1 it reaches 1.
        float value = GameManager.Instance.player.xp / (GameManager.Instance.player.levelup_xp_in - 1f + GameManager.Instance.player.xp);
        this.transform.FindChild("TopBarCont/LeftAnchor/LevelDetail/LevelProgressBar").GetComponent<UISlider>().sliderValue = value;

    }


    // play chip trail animation to pot
    private void PlayChipTrailAnimation(string seatName)
    {
        // The trail is parented under the seat's profile details, so seatName must be a seat child
        // of Table, such as Player3.
        NGUITools.AddChild(this.transform.FindChild("Table/" + seatName + "/PlayingState/ProfileDetail").gameObject, TrailAnimPrefab);
    }

    public void PlayGoldChipAnim()
    {
        // Resetting and then enabling restarts the sprite animation from its first frame, even if
        // it has played before.
        this.transform.FindChild("TopBarCont/CenterAnchor/ChipsDetail/GoldChipSprite").GetComponent<UISpriteAnimation>().Reset();
        this.transform.FindChild("TopBarCont/CenterAnchor/ChipsDetail/GoldChipSprite").GetComponent<UISpriteAnimation>().enabled = true;
    }

    public void PlayPotChipsAnim()
    {
        this.transform.FindChild("Table/PotChipsIcon").GetComponent<UISpriteAnimation>().Reset();
        this.transform.FindChild("Table/PotChipsIcon").GetComponent<UISpriteAnimation>().enabled = true;
        // During boot collection the table details are not refreshed from here.
        if (GameManager.Instance.table.state != TableStates.BootCollectionStart)
        {
            this.transform.FindChild("Table").GetComponent<GameTableCtrl>().UpdateTableDetail();
        }
    }

    /* on gift anim completed doing some action */
    private void OnGiftAnimCompletion(UITweener tweenerObj)
    {
        // SendGiftToPlayer named the tween object as sender seat + "TO" + receiver seat. Seat
        // names are seven characters long, so Substring(0, 7) takes the sender and Substring(9)
        // skips the sender and "TO". For example, "Player2TOPlayer5" gives Player2 and Player5.
        string sendFromSeat = tweenerObj.name.Substring(0, 7);
        string sendToSeat = tweenerObj.name.Substring(9);
        // The receiving seat's PlayerCtrl gets the sprite name, which is the gift id, and then the
        // flying sprite is destroyed.
        this.transform.FindChild("Table/" + sendToSeat).GetComponent<PlayerCtrl>().OnGetGift(tweenerObj.GetComponent<UISprite>().spriteName);
        Destroy(tweenerObj.gameObject);
    }

    /* send gift from to */
    public void SendGiftToPlayer(string giftId, string sendFrom, string sendTo)
    {
        // When the local player sent the gift, open panels such as the gift panel are closed
        // first. The gift sound then plays through PlaySound, keyed by the gift id.
        if (GameManager.Instance.player.tpId.Equals(sendFrom))
        {
            CloseOpendPanel();
        }
        this.PlaySound(giftId);
        // Player ids are turned into the seat names shown on this client. Each seat name then maps
        // to a fixed point where its gifts leave and another where gifts to it land: Player1 sends
        // from x 190 and receives at x 340, both at y 190. An unknown seat name leaves that point
        // at the origin.
        string sendFromSeatName = this.transform.FindChild("Table").GetComponent<GameTableCtrl>().GetVisibleSeatName(sendFrom);
        string sendToSeatName = this.transform.FindChild("Table").GetComponent<GameTableCtrl>().GetVisibleSeatName(sendTo);

        Vector3 fromVect = new Vector3(0f, 0f, 0f);
        switch (sendFromSeatName)
        {
            case "Player1":
                fromVect = new Vector3(190f, 190f, 0f);
                break;

            case "Player2":
                fromVect = new Vector3(420f, -35f, 0f);
                break;

            case "Player3":
                fromVect = new Vector3(-105f, -170f, 0f);
                break;

            case "Player4":
                fromVect = new Vector3(-600f, -35f, 0f);
                break;

            case "Player5":
                fromVect = new Vector3(-370f, 190f, 0f);
                break;

            default:
                break;
        }

        Vector3 toVect = new Vector3(0f, 0f, 0f);
        switch (sendToSeatName)
        {
            case "Player1":
                toVect = new Vector3(340f, 190f, 0f);
                break;

            case "Player2":
                toVect = new Vector3(570f, -35f, 0f);
                break;

            case "Player3":
                toVect = new Vector3(84f, -170f, 0f);
                break;

            case "Player4":
                toVect = new Vector3(-430f, -35f, 0f);
                break;

            case "Player5":
                toVect = new Vector3(-210f, 190f, 0f);
                break;

            default:
                break;
        }

        GameObject atlasSource = this.transform.FindChild("GiftSprite").gameObject;
        // The sprite borrows its atlas from the GiftSprite child and uses the gift id as its
        // sprite name, so every gift id must exist as a sprite in that atlas.
        UISprite giftSprite = NGUITools.AddWidget<UISprite>(this.gameObject);
        // The name carries both seat names for OnGiftAnimCompletion to read back. Changing its
        // format breaks that callback.
        giftSprite.name = sendFromSeatName + "TO" + sendToSeatName;
        giftSprite.atlas = atlasSource.GetComponent<UISprite>().atlas;
        giftSprite.spriteName = giftId;
        giftSprite.transform.localPosition = fromVect;
        giftSprite.depth = 8;
        giftSprite.transform.localScale = new Vector3(100f, 100f, 0f);

        // A gift sent to Player3 is drawn at 120 instead of 100.
        if (sendToSeatName.Equals("Player3"))
        {
            giftSprite.transform.localScale = new Vector3(120f, 120f, 0f);
        }
        // The tween waits 0.2 s, moves for 0.5 s with ease in and out, and then NGUI calls
        // OnGiftAnimCompletion on this object by name, passing the tweener.
        giftSprite.gameObject.AddComponent<TweenPosition>();
        giftSprite.GetComponent<TweenPosition>().from = fromVect;
        giftSprite.GetComponent<TweenPosition>().to = toVect;
        giftSprite.GetComponent<TweenPosition>().duration = 0.5f;
        giftSprite.GetComponent<TweenPosition>().delay = 0.2f;
        giftSprite.GetComponent<TweenPosition>().method = UITweener.Method.EaseInOut;
        giftSprite.GetComponent<TweenPosition>().eventReceiver = this.gameObject;
        giftSprite.GetComponent<TweenPosition>().callWhenFinished = "OnGiftAnimCompletion";
    }


    // add card dist. anim
    public void AddCardDistributionAnim()
    {

        // A leftover dealing animation is destroyed before the new one is added, so only one is
        // tracked and OnCardDistAnimCompleted removes the right object.
        if (CardDistAnim != null)
        {
            Debug.Log("***** AddCardDistributionAnim:: Card already there so removing first that.. And will add new one..");
            Destroy(CardDistAnim);
        }

        CardDistAnim = NGUITools.AddChild(this.gameObject, CardDistAnimPrefab);
        CardDistAnim.transform.localPosition = new Vector3(0f, 0f, -500f);
        CardDistAnim.transform.localScale = new Vector3(0.84f, 0.84f, 0.84f);
    }

    /* add profile panel */
    public void AddPlayerProfilePanel(string player_id)
    {
        // The profile slides from y -420 up to 0, and PlayerProfileCtrl fills it for player_id.
        CloseOpendPanel();
        RemoveInGameAchievementPopup();

        ProfilePanel = NGUITools.AddChild(this.gameObject, ProfilePanelprefab);
        ProfilePanel.transform.localPosition = new Vector3(0f, -420f, -500f);
        ProfilePanel.GetComponent<PlayerProfileCtrl>().UpdatePlayerProfile(player_id);
        ProfilePanel.GetComponent<SpringPosition>().target = new Vector3(0f, 0f, -500f);
        ProfilePanel.GetComponent<SpringPosition>().enabled = true;
        Debug.Log("Table type " + GameManager.Instance.table.variation);
        // On VIP and AllIn tables, another player's balance label and value are hidden, and the
        // level label, value and half sprite move to fixed spots near y -140. The local player's
        // own profile shows everything.
        if ((GameManager.Instance.table.variation.Equals("VIP") && !player_id.Equals(GameManager.Instance.player.tpId)) || (GameManager.Instance.table.variation.Equals("AllIn") && !player_id.Equals(GameManager.Instance.player.tpId)))
        {
            ProfilePanel.transform.FindChild("ProfileInfo/BalanceLabel").gameObject.SetActive(false);
            ProfilePanel.transform.FindChild("ProfileInfo/BalanceVal").gameObject.SetActive(false);
            ProfilePanel.transform.FindChild("ProfileInfo/LevelLabel").transform.localPosition = new Vector3(-120f, -140f, 0f);
            ProfilePanel.transform.FindChild("ProfileInfo/LevelVal").transform.localPosition = new Vector3(5f, -140f, 0f);
            ProfilePanel.transform.FindChild("ProfileInfo/HalfSprite").transform.localPosition = new Vector3(-15f, -142f, 0f);
        }
    }

    // remove dealer chat 
    private void RemoveDealerChat()
    {

        // Slides the dealer line back up to y 465, where AddDealerChat starts it. The field is not
        // cleared here.
        if (DealerChat != null)
        {
            DealerChat.GetComponent<SpringPosition>().target = new Vector3(0f, 465f, -500f);
            DealerChat.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
            DealerChat.GetComponent<SpringPosition>().enabled = true;
        }
    }

    /* add achievement popup on table */
    public void AddInGameAchiePopup(TpAchievement data)
    {
        // Rises at the left from y -550 to -272. RemoveInGameAchievementPopup and
        // AddAchievementDetailedPanel send it back down to -550.
        CloseOpendPanel();
        InGameAchievementPopup = NGUITools.AddChild(this.gameObject, InGameAchievementPopupPrefab);
        InGameAchievementPopup.transform.localPosition = new Vector3(-420f, -550f, -1f);
        InGameAchievementPopup.GetComponent<InGameAchievementCtrl>().UpdateSnapChat(data);
        InGameAchievementPopup.GetComponent<SpringPosition>().target = new Vector3(-420f, -272f, -1f);
        InGameAchievementPopup.GetComponent<SpringPosition>().enabled = true;
    }

    /* show store panel */
    void AddStorePanel()
    {
        // The store slides from y -830 up to 0 at z -130. RemoveStorePanel sends it to -850 and
        // hides its close button.
        CloseOpendPanel();
        StorePanel = NGUITools.AddChild(this.gameObject, StorePanelPrefab);
        StorePanel.name = "Store";
        StorePanel.transform.localPosition = new Vector3(0f, -830f, -130f);
        StorePanel.transform.GetComponent<SpringPosition>().target = new Vector3(0f, 0f, -130f);
        StorePanel.GetComponent<SpringPosition>().enabled = true;
    }

    void RemoveStorePanel()
    {
        if (StorePanel != null)
        {
            StorePanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
            StorePanel.gameObject.GetComponent<SpringPosition>().target = new Vector3(0f, -850f, -130f);
            StorePanel.gameObject.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
            StorePanel.gameObject.GetComponent<SpringPosition>().enabled = true;
            // The drawer sound plays on the store's own AudioSource, so it starts as the slide
            // begins.
            if (GameManager.Instance.player.prefrences.soundOn)
            {
                this.StorePanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
                this.StorePanel.transform.GetComponent<AudioSource>().Play();
            }

        }
    }


    /* show game back menu */
    public void AddGameBackMenu()
    {
        // The dealer line is slid away because the menu takes the same top slot, moving from y 465
        // down to 365.
        RemoveDealerChat();

        if (GameBackMenu != null)
        {
            // A second press replaces the menu at once instead of toggling it.
            Destroy(GameBackMenu.gameObject);
        }

        GameBackMenu = NGUITools.AddChild(this.gameObject, BackMenuPrefab);
        GameBackMenu.transform.localPosition = new Vector3(0f, 465f, 0f);
        GameBackMenu.GetComponent<SpringPosition>().target = new Vector3(0f, 365f, 0f);
        GameBackMenu.GetComponent<SpringPosition>().enabled = true;
    }

    public void AddDealerChat(string msg, int timerVal = 0)
    {
        // One line at a time: a new line replaces the shown one. It slides down from the top;
        // with a timer it counts %SEC down, else it goes after 3 s.
        if (DealerChat != null)
        {
            Destroy(DealerChat);
        }
        DealerChat = NGUITools.AddChild(this.gameObject, DealerChatPrefab);
        DealerChat.transform.localPosition = new Vector3(0f, 465f, -500f);
        DealerChat.GetComponent<SpringPosition>().target = new Vector3(0f, 365f, -500f);
        DealerChat.GetComponent<SpringPosition>().enabled = true;
        if (timerVal > 0)
        {
            DealerChat.GetComponent<DealerChatCtrl>().ShowMsgWithTimer(msg, timerVal);
        }
        else
        {
            DealerChat.GetComponent<DealerChatCtrl>().ShowMsg(msg, true);
        }
    }

    /* add gift panel */
    public void AddGiftPanel(string sendTo)
    {
        // sendTo is stored on GiftPanelCtrl so the panel carries the recipient's id.
        CloseOpendPanel();
        RemoveInGameAchievementPopup();

        GiftPanel = NGUITools.AddChild(this.gameObject, GiftPanelprefab);
        GiftPanel.GetComponent<GiftPanelCtrl>().SendGiftTo = sendTo;
        GiftPanel.transform.localPosition = new Vector3(0f, -420f, -500f);
        GiftPanel.GetComponent<SpringPosition>().enabled = true;
    }


    // checking any panel opened or not
    public bool IsAnyPanelOpened()
    {
        // Eight panels are checked. The back menu, all-in, invite request, Sultan invite,
        // achievement panels and dealer line are not counted. The close methods here do not clear
        // these fields, so a panel only reads as closed once Unity has destroyed its object.
        if (ChatPanel != null || InfoPanel != null || GiftPanel != null || ProfilePanel != null || DealerPanel != null || SideShowPanel != null || InvitePanel != null || StorePanel != null)
        {
            return true;
        }
        return false;
    }



    /* clean and remove in game acgievement popup */
    public void RemoveInGameAchievementPopup()
    {
        Debug.Log("here in RemoveInGameAchievementPopup");
        // The details panel is destroyed at once. The small popup plays the drawer sound and
        // slides down, then calls OnCloseAnimCompletion when it arrives.
        if (AchievementDetailedPanel != null)
        {
            Destroy(AchievementDetailedPanel);
        }

        if (InGameAchievementPopup != null)
        {

            if (GameManager.Instance.player.prefrences.soundOn)
            {
                this.InGameAchievementPopup.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
                this.InGameAchievementPopup.transform.GetComponent<AudioSource>().Play();
            }

            InGameAchievementPopup.GetComponent<SpringPosition>().target = new Vector3(-420f, -550f, 0f);
            InGameAchievementPopup.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
            InGameAchievementPopup.GetComponent<SpringPosition>().enabled = true;
        }
    }

    /* close all opened panel */
    public void CloseOpendPanel()
    {
        // The invite request and back menu close first, then each slide-up panel, then the store.
        // Each open panel gets the same steps: hide its close button, play the drawer sound if
        // sound is on, set a slide target that differs by panel, and have SpringPosition call
        // OnCloseAnimCompletion on arrival. None of the fields are cleared here.
        RemoveInviteReqPanel();

        if (GameBackMenu != null)
        {
            GameBackMenu.GetComponent<GameBackMenuCtrl>().RemoveMe();
        }

        if (SultanInvitePanel != null)
        {
            SultanInvitePanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
            if (GameManager.Instance.player.prefrences.soundOn)
            {
                this.SultanInvitePanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
                this.SultanInvitePanel.transform.GetComponent<AudioSource>().Play();
            }

            SultanInvitePanel.GetComponent<SpringPosition>().target = new Vector3(0f, -445f, 0f);
            SultanInvitePanel.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
            SultanInvitePanel.GetComponent<SpringPosition>().enabled = true;
        }

        if (InvitePanel != null)
        {
            InvitePanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
            if (GameManager.Instance.player.prefrences.soundOn)
            {
                this.InvitePanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
                this.InvitePanel.transform.GetComponent<AudioSource>().Play();
            }

            InvitePanel.GetComponent<SpringPosition>().target = new Vector3(0f, -445f, 0f);
            InvitePanel.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
            InvitePanel.GetComponent<SpringPosition>().enabled = true;
        }

        if (ChatPanel != null)
        {
            ChatPanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
            if (GameManager.Instance.player.prefrences.soundOn)
            {
                this.ChatPanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
                this.ChatPanel.transform.GetComponent<AudioSource>().Play();
            }

            ChatPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -445f, 0f);
            ChatPanel.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
            ChatPanel.GetComponent<SpringPosition>().enabled = true;
        }

        if (InfoPanel != null)
        {
            InfoPanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
            if (GameManager.Instance.player.prefrences.soundOn)
            {
                this.InfoPanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
                this.InfoPanel.transform.GetComponent<AudioSource>().Play();
            }

            InfoPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -445f, 0f);
            InfoPanel.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
            InfoPanel.GetComponent<SpringPosition>().enabled = true;
        }

        if (GiftPanel != null)
        {
            GiftPanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
            if (GameManager.Instance.player.prefrences.soundOn)
            {
                this.GiftPanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
                this.GiftPanel.transform.GetComponent<AudioSource>().Play();
            }


            GiftPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -460f, 0f);
            GiftPanel.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
            GiftPanel.GetComponent<SpringPosition>().enabled = true;
        }

        if (ProfilePanel != null)
        {
            ProfilePanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
            if (GameManager.Instance.player.prefrences.soundOn)
            {
                this.ProfilePanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
                this.ProfilePanel.transform.GetComponent<AudioSource>().Play();
            }


            ProfilePanel.GetComponent<SpringPosition>().target = new Vector3(0f, -460f, 0f);
            ProfilePanel.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
            ProfilePanel.GetComponent<SpringPosition>().enabled = true;
        }

        if (DealerPanel != null)
        {
            DealerPanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);

            if (GameManager.Instance.player.prefrences.soundOn)
            {
                this.DealerPanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
                this.DealerPanel.transform.GetComponent<AudioSource>().Play();
            }


            DealerPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -460f, 0f);
            DealerPanel.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
            DealerPanel.GetComponent<SpringPosition>().enabled = true;
        }

        if (SideShowPanel != null)
        {
            if (GameManager.Instance.player.prefrences.soundOn)
            {
                this.SideShowPanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
                this.SideShowPanel.transform.GetComponent<AudioSource>().Play();
            }

            // Closing a real side show request this way calls DeclineSideShow. Opening chat, gifts
            // or the store while a request is shown therefore answers it with a decline, while a
            // message-only panel just closes.
            if (!SideShowPanel.GetComponent<SideShowCtrl>().for_msg)
            {
                GameManager.Instance.DeclineSideShow();
            }
            SideShowPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -500f, 0f);
            SideShowPanel.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
            SideShowPanel.GetComponent<SpringPosition>().enabled = true;
        }

        if (AllInPanel != null)
        {
            // Closing the all-in panel this way calls Pack, so opening any panel that runs through
            // here while it is up packs the player.
            GameManager.Instance.Pack();
            if (GameManager.Instance.player.prefrences.soundOn)
            {
                this.AllInPanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
                this.AllInPanel.transform.GetComponent<AudioSource>().Play();
            }

            AllInPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -500f, 0f);
            AllInPanel.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
            AllInPanel.GetComponent<SpringPosition>().enabled = true;
        }
        // The store is closed last, with its own slide and sound.
        RemoveStorePanel();
    }

    /* add information panel on top of table */
    private void AddInfoPanel(bool IsAutoRemove = false)
    {
        // Starts at y -405 and springs to the prefab's target. With IsAutoRemove set,
        // RemoveInfoPanel runs by name after five seconds.
        CloseOpendPanel();
        InfoPanel = NGUITools.AddChild(this.gameObject, InfoPanelPrefab);
        InfoPanel.transform.localPosition = new Vector3(0f, -405f, -500f);
        InfoPanel.GetComponent<SpringPosition>().enabled = true;

        if (IsAutoRemove)
        {
            /* closing the info panel in 5 sec */
            Invoke("RemoveInfoPanel", 5.0f);
        }
    }

    // call to add tip msg popup for user to recharge in realtime
    public void AddTipMsgpopup(string msg)
    {
        // Only one recharge tip is kept, and a new call destroys the old one. It sits at a fixed
        // spot near the top, starts at zero scale and shows the message in upper case.
        if (this.TipMsgPopup != null)
        {
            Destroy(this.TipMsgPopup);
        }

        this.TipMsgPopup = NGUITools.AddChild(this.gameObject, MsgPopupPrefab);
        TipMsgPopup.transform.localScale = new Vector3(0f, 0f, 0f);
        TipMsgPopup.transform.localPosition = new Vector3(15f, 355f, 0f);
        TipMsgPopup.transform.FindChild("Label").GetComponent<UILabel>().text = msg.ToUpper();
    }


    /* add popup label in top [NGUI]th  */
    public void AddMsgpopup(string msg, string from_player)
    {

        // Each bubble is named after the sender's id, so a new message from the same player first
        // destroys that player's previous bubble. FindChild with a plain name only looks at direct
        // children, which is where these bubbles are added.
        if (this.transform.FindChild(from_player) != null)
        {
            Destroy(this.transform.FindChild(from_player).gameObject);
        }

        Vector3 msgPopPos = new Vector3();
        // The seat whose PlayerCtrl holds from_player gives the base position. If no seat matches,
        // the bubble stays at the origin.
        for (int i = 0; i < this.transform.FindChild("Table").GetComponent<GameTableCtrl>().seatList.Count; i++)
        {
            if (from_player.Equals(this.transform.FindChild("Table").GetComponent<GameTableCtrl>().seatList[i].GetComponent<PlayerCtrl>().PlayerData.tpId))
            {
                msgPopPos = this.transform.FindChild("Table").GetComponent<GameTableCtrl>().seatList[i].transform.localPosition;
                if (this.transform.FindChild("Table").GetComponent<GameTableCtrl>().seatList[i].name.Equals("Player3"))
                {
                    // The y offset depends on the seat. Player3 keeps 22% of its y, so -200
                    // becomes -44. Player2 and Player4 get -3.4 times y, so -35 becomes 119. Other
                    // seats get 1.85 times y, so 190 becomes 351.5.
                    msgPopPos.y = msgPopPos.y - (msgPopPos.y * 0.78f);
                }
                else if (this.transform.FindChild("Table").GetComponent<GameTableCtrl>().seatList[i].name.Equals("Player2"))
                {
                    Debug.Log("Msg from player 2 " + msgPopPos.y);
                    msgPopPos.y = msgPopPos.y + (msgPopPos.y * -4.4f);
                }
                else if (this.transform.FindChild("Table").GetComponent<GameTableCtrl>().seatList[i].name.Equals("Player4"))
                {
                    Debug.Log("Msg from player 4");
                    msgPopPos.y = msgPopPos.y + (msgPopPos.y * -4.4f);
                }
                else
                {
                    Debug.Log("Msg from 1 or 5");
                    msgPopPos.y = msgPopPos.y + (msgPopPos.y * 0.85f);
                }
                break;
            }
        }
        GameObject MsgPopup = NGUITools.AddChild(this.gameObject, MsgPopupPrefab);
        // Starts at zero scale, like the other popups made from this prefab.
        MsgPopup.transform.localScale = new Vector3(0f, 0f, 0f);
        MsgPopup.transform.localPosition = msgPopPos;
        MsgPopup.transform.FindChild("Label").GetComponent<UILabel>().text = msg.ToUpper();
        MsgPopup.name = from_player;
    }

    // add tooltip popup on table
    public void AddToolTipPopup()
    {
        // Stops for good once the player has played a hand. UserTipCounter walks through the six
        // tips built in Start and keeps its place between calls.
        if (GameManager.Instance.player.handsPlayed >= 1)
        {
            return;
        }
        if (UserTipCounter < GameManager.Instance.DealerChatMessages.PlayerTip.Count)
        {

            // Tips are skipped according to card state. With cards seen, tip 1 (blind bet) moves
            // on to 2 and tip 3 (seeing cards) moves on to 4. With cards unseen, tip 4 (seen bet)
            // steps back to 3. For example, counter 3 with isSeen true shows tip 4 and leaves the
            // counter at 5.
            if (UserTipCounter == 1 && GameManager.Instance.player.isSeen)
            {
                UserTipCounter++;
            }
            if (UserTipCounter == 3 && GameManager.Instance.player.isSeen)
            {
                UserTipCounter++;
            }
            if (UserTipCounter == 4 && !(GameManager.Instance.player.isSeen))
            {
                UserTipCounter--;
            }

            // Tip 5 waits for a turn where showing is allowed. The call returns without moving the
            // counter, so a later call tries the same tip again.
            if (UserTipCounter == 5 && !(GameManager.Instance.table.turnData.can_show))
            {
                return;
            }
            NewUserTip tip = GameManager.Instance.DealerChatMessages.PlayerTip[UserTipCounter];
            GameObject Tooltip = NGUITools.AddChild(this.gameObject, ToolTipPopupPrefab);
            Tooltip.transform.localScale = new Vector3(0f, 0f, 0f);
            Tooltip.transform.localPosition = new Vector3(tip.xPos, tip.yPos, -1f);
            Tooltip.transform.FindChild("Label").GetComponent<UILabel>().text = tip.tipMsg.ToUpper();
            // The counter moves on before logging, so the event number is the new counter plus
            // one. Showing tip 0 therefore logs ToolTipShown2.
            UserTipCounter++;
            GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "ToolTip", "ToolTipShown" + (UserTipCounter + 1), 0);
            GameAnalytics.NewDesignEvent("TableScreen:ToolTip:ToolTipShown" + (UserTipCounter + 1));
            
        }

    }

    // remove info panel opened on top
    private void RemoveInfoPanel()
    {
        // Runs five seconds after the automatic show in Start, and does nothing if the panel is
        // already gone. It slides back to y -405, where AddInfoPanel starts it, and plays no
        // sound.
        if (InfoPanel != null)
        {
            InfoPanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
            InfoPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -405f, 0f);
            InfoPanel.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
            InfoPanel.GetComponent<SpringPosition>().enabled = true;
        }
    }

    // remove invite request panel
    private void RemoveInviteReqPanel()
    {
        // Sends the invite request back down to its start point at y -1020. CloseOpendPanel calls
        // this first.
        if (InviteReqPanel != null)
        {
            if (GameManager.Instance.player.prefrences.soundOn)
            {
                this.InviteReqPanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
                this.InviteReqPanel.transform.GetComponent<AudioSource>().Play();
            }

            InviteReqPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -1020f, 0f);
            InviteReqPanel.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
            InviteReqPanel.GetComponent<SpringPosition>().enabled = true;
        }
    }

    // adding invite request panel for game
    public void AddInviteReqPanel(string p_name, string t_id)
    {
        // Closing panels first also sends away any earlier invite request, so only the newest one
        // stays on screen. p_name and t_id come from the host poll.
        CloseOpendPanel();

        InviteReqPanel = NGUITools.AddChild(this.gameObject, InviteReqPanelPrefab);
        string msg = p_name + " invited you to join their table!";
        InviteReqPanel.transform.GetComponent<InviteReqPanelCtrl>().UpdateWithData(p_name, t_id, msg);
        InviteReqPanel.transform.localPosition = new Vector3(0f, -1020f, 0f);
        InviteReqPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -820f, 0f);
        InviteReqPanel.GetComponent<SpringPosition>().enabled = true;
    }

    // show SideShow panel with msg on table
    public void AddSideShowPanelForMsg(string msg)
    {
        // for_msg marks this panel as a message only, so a later CloseOpendPanel declines nothing.
        // Both kinds of side show panel slide from y -500 to -314.5.
        CloseOpendPanel();
        SideShowPanel = NGUITools.AddChild(this.gameObject, SideShowPanelPrefab);
        SideShowPanel.transform.localPosition = new Vector3(0f, -500f, -500f);
        SideShowPanel.GetComponent<SideShowCtrl>().msg = msg;
        SideShowPanel.GetComponent<SideShowCtrl>().for_msg = true;
        SideShowPanel.GetComponent<SideShowCtrl>().UpdateForMessage();
        SideShowPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -314.5f, -500f);
        SideShowPanel.GetComponent<SpringPosition>().enabled = true;
    }

    // adding all inpanel
    public void AddallInPanel()
    {
        // The prompt text is fixed here. The panel rises from y -500 to 0.
        CloseOpendPanel();

        AllInPanel = NGUITools.AddChild(this.gameObject, AllInPanelPrefab);
        AllInPanel.transform.localPosition = new Vector3(0f, -500f, -500f);
        AllInPanel.GetComponent<AllInCtrl>().UpdateMsg("NOT ENOUGH CHIPS. What will you do?");
        AllInPanel.GetComponent<SpringPosition>().target = new Vector3(0f, 0f, -500f);
        AllInPanel.GetComponent<SpringPosition>().enabled = true;        
    }

    // adding SideShow panel for game
    public void AddSideShowPanel(string requested_by, string requested_to, string msg)
    {
        // requested_by, requested_to and msg are set on SideShowCtrl before UpdateMsg draws them.
        // for_msg keeps the prefab's value, and CloseOpendPanel checks it to decide whether to
        // decline.
        CloseOpendPanel();

        SideShowPanel = NGUITools.AddChild(this.gameObject, SideShowPanelPrefab);
        SideShowPanel.transform.localPosition = new Vector3(0f, -500f, -500f);
        SideShowPanel.GetComponent<SideShowCtrl>().requested_by = requested_by;
        SideShowPanel.GetComponent<SideShowCtrl>().requested_to = requested_to;
        SideShowPanel.GetComponent<SideShowCtrl>().msg = msg;
        SideShowPanel.GetComponent<SideShowCtrl>().UpdateMsg();
        SideShowPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -314.5f, -500f);
        SideShowPanel.GetComponent<SpringPosition>().enabled = true;
    }

    // remvoe side show panel
    public void RemoveSideShowPanel()
    {
        // Slides the panel out without declining, unlike CloseOpendPanel. It also destroys any
        // achievement details panel and clears that field.
        if (SideShowPanel != null)
        {
            if (GameManager.Instance.player.prefrences.soundOn)
            {
                this.SideShowPanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
                this.SideShowPanel.transform.GetComponent<AudioSource>().Play();
            }

            SideShowPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -500f, 0f);
            SideShowPanel.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
            SideShowPanel.GetComponent<SpringPosition>().enabled = true;
        }

        if (AchievementDetailedPanel != null)
        {
            Destroy(AchievementDetailedPanel);
            AchievementDetailedPanel = null;
        }
    }

    // remvoe allin panel
    public void RemoveAllInPanel()
    {
        // Slides the all-in panel away without calling Pack.
        if (AllInPanel != null)
        {
            if (GameManager.Instance.player.prefrences.soundOn)
            {
                this.AllInPanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
                this.AllInPanel.transform.GetComponent<AudioSource>().Play();
            }

            AllInPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -500f, 0f);
            AllInPanel.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
            AllInPanel.GetComponent<SpringPosition>().enabled = true;
        }
    }

    // add dealer panel
    public void AddDealerPanel()
    {
        // Opened from the Dealer top bar action. It starts at y -405 and springs to the prefab's
        // target.
        CloseOpendPanel();
        DealerPanel = NGUITools.AddChild(this.gameObject, DealerPanelPrefab);
        DealerPanel.transform.localPosition = new Vector3(0f, -405f, -500f);
        DealerPanel.GetComponent<SpringPosition>().enabled = true;
    }

    // remove dealer panel
    public void RemoveDealerPanel()
    {
        // Slides back to its start at y -405, not to the -460 that CloseOpendPanel uses.
        if (DealerPanel != null)
        {
            if (GameManager.Instance.player.prefrences.soundOn)
            {
                this.DealerPanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
                this.DealerPanel.transform.GetComponent<AudioSource>().Play();
            }

            DealerPanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
            DealerPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -405f, 0f);
            DealerPanel.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
            DealerPanel.GetComponent<SpringPosition>().enabled = true;
        }
    }

    // adding count down timer for warning
    public void AddCountDownAnimation()
    {
        // A second call while a countdown is up does nothing.
        if (CountDownAnimPanel == null)
        {
            CountDownAnimPanel = NGUITools.AddChild(this.gameObject, CountDownAnimPrefab);
        }
    }

    // remove count down timer
    public void RemoveCountDownAnimation()
    {
        // The field keeps its reference. Once Unity has destroyed the object the field compares
        // equal to null, and AddCountDownAnimation can then add a new one.
        if (CountDownAnimPanel != null)
        {
            Destroy(CountDownAnimPanel);
        }
    }

    // action on back menu
    public void BackMenuAction(string actionName)
    {
        // stand_up only calls StandUp and keeps the table screen. exit_table and switch_table
        // destroy this whole object, which also stops its pending Invoke calls and the host poll
        // coroutine.
        if (actionName == "stand_up")
        {
            GameManager.Instance.StandUp();
        }
        if (actionName == "exit_table")
        {
            GameManager.Instance.LeaveTable();
            GameManager.Instance.UpdateScreen("lobbyScreen");
            Destroy(this.gameObject);
        }
        else if (actionName == "switch_table")
        {
            // For a switch, the session game counter is stepped back so that the increment in a
            // later Start on a new table leaves it unchanged. The room is then requested again
            // with this table's variation and boot amount.
            GameManager.Instance.SwitchReque = true;
            GameManager.Instance.PlayerGameCounter--;
            GameManager.Instance.CanPlayerJoin = true;
            GameManager.Instance.RoomJoinReq(GameManager.Instance.table.variation, GameManager.Instance.table.bootAmount.ToString());
            Destroy(this.gameObject);
        }
    }

    /* act action on topbar */
    public void OnTopBarAction(string actionName)
    {
        // Every top bar press first sends the achievement popup away. StoreBtn, ChatBtn, InfoBtn
        // and Dealer then close other panels themselves, while BackBtn only moves the dealer line.
        RemoveInGameAchievementPopup();

        switch (actionName)
        {
            case "StoreBtn":
                AddStorePanel();
                break;

            case "BackBtn":
                AddGameBackMenu();
                break;

            case "ChatBtn":
                CloseOpendPanel();

                // The chat panel is created inline here, starting at y -405 like the info and
                // dealer panels.
                ChatPanel = NGUITools.AddChild(this.gameObject, ChatPanelPrefab);
                ChatPanel.transform.localPosition = new Vector3(0f, -405f, -500f);
                ChatPanel.GetComponent<SpringPosition>().enabled = true;
                break;

            case "InfoBtn":
                AddInfoPanel(false);
                break;

            case "Dealer":
                AddDealerPanel();
                break;

            default:
                break;
        }
    }

    /* check connection with Host and get updater */
    public void CheckConnectionWithHost()
    {
        // Invoke can only call a method by name, so the timed polls land here, and this method
        // starts the CheckHostConnection coroutine.
        Debug.Log("CheckConnectionWithHost..");
        StartCoroutine("CheckHostConnection");
    }

    IEnumerator CheckHostConnection()
    {
        // The player's token is URL-escaped into the query string, and the yield waits until the
        // request finishes.
        WWW www = new WWW("https://game-host.example/version/s?token=" + WWW.EscapeURL(GameManager.Instance.player.tpToken));
        yield return www;
        // On an error the network status is set to false and the error message is shown. No next
        // poll is scheduled, so polling stops until CheckConnectionWithHost is called again.
        if (www.error != null)
        {
            Debug.Log("Connection refused..");
            GameManager.Instance._netStatus = false;
            GameManager.Instance.ShowNetErrorMsg();

        }
        else
        {
            // On success the status is set to true and the JSON is parsed. An empty result means
            // there is no invite, and nothing is shown.
            GameManager.Instance._netStatus = true;
            var resultObj = JSON.Parse(www.text);

            if (resultObj["result"].ToString().Length < 1)
            {
            }
            else
            {
                // The result is split on '|' into the inviting player's name and the table id, for
                // example "Sam|42" gives "Sam" and "42". The string needs at least one '|' or
                // parts[1] is out of range.
                string res = resultObj["result"];
                string[] parts = res.Split('|');
                AddInviteReqPanel(parts[0], parts[1]);
            }
            // The next poll is scheduled only on the success path, 20 s after this response.
            Invoke("CheckConnectionWithHost", 20.0f);
        }
    }



}
