/*
 * Runs the store panel. On start it either requests store items from the server or shows only the
 * first-purchase offer, depending on GameManager.Instance.OpenStoreForAll. The item list and the
 * daily bonus arrive in separate responses, and each one raises CallResponseCounter. Whichever
 * arrives second lays out the rows by creating StoreSinglePrefab children under StoreScroller.
 * Each row's StoreSingleCtrl reaches back to this panel through its grandparent to read StartTimer
 * and to buy the VIP pass. Closing logs analytics, sets OpenStoreForAll back to true and destroys
 * the panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StorePanelCtrl : MonoBehaviour {

    public GameObject SpinPrefab;
    public GameObject StoreSinglePrefab;
    public GameObject DailyLoginEffectPrefab;


    private bool IsFirstTime = true;
    private GameObject DailyLoginEffect;

    /// <summary>
    /// Items in the order the server sent them. Row objects are named "item" plus their index in
    /// this list, and OnClaimSuccessfully looks rows up by that name.
    /// </summary>
    private List<TpStoreItem> StoreItems = new List<TpStoreItem>();
    private long XpForClaim;
    /// <summary>
    /// Shared countdown. UpdateFirstPurchaseOffer, DailyBonusResponse and OnClaimSuccessfully all
    /// write it, and OnCloseAnimCompletion treats a value of 0 or less as an uncollected bonus.
    /// </summary>
    private int TimeLeft;

    /// <summary>
    /// Read by every row in StoreSingleCtrl.UpdateWithData: while it is true, free rows and rows
    /// without a SKU skip filling their details.
    /// </summary>
    public bool StartTimer = false;
    private int counter = 0;

    /// <summary>
    /// Counts the store-items response and the daily bonus response. Layout runs once both have
    /// arrived, in either order.
    /// </summary>
    private int CallResponseCounter = 0;
    private int TotalCoin;
    private int animcounter;
    private bool ShowAnim = false;

    /// <summary>
    /// Counts finished spin animations so that only the first one updates the chip total.
    /// </summary>
    private int ShowClaimAnimation = 0;

    /// <summary>
    /// Stays null until UpdateFirstPurchaseOffer runs, so BuyFirstOffer does nothing before that.
    /// </summary>
    private string FirstPurchaseOfferSKU;
    private int FirstPurchaseOfferTime;
    /// <summary>
    /// Index of the VIP pass in StoreItems. A negative value means none, and UpdateVipSubscription
    /// returns early in that case.
    /// </summary>
    private int VipSubIndex = -1;

	// Use this for initialization
	void Start () { 
        if (GameManager.Instance.player.prefrences.soundOn)
        {
            this.transform.GetComponent<AudioSource>().enabled = true;
        }

        if (GameManager.Instance.OpenStoreForAll)
        {
            GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("StorePanel"));
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Panel:StorePanel");
            // The preloader stays visible until AddItemsInScroller hides it once the rows exist.
            this.transform.FindChild("PreloaderTexture").gameObject.SetActive(true);

            // Waits half a second, then GetRealData subscribes to the response event and sends the
            // request.
            Invoke("GetRealData", 0.5f);
        }
        else
        {
            // Without OpenStoreForAll, only the first-purchase offer block is shown, and this
            // branch makes no store request.
            this.transform.FindChild("StoreScrollerTexture").gameObject.SetActive(false);
            this.transform.FindChild("StoreScroller").gameObject.SetActive(false);
            this.transform.FindChild("HeadingTexture").gameObject.SetActive(false);
            this.transform.FindChild("FirstPurchaseOffer").gameObject.SetActive(true);
            
        }

        this.transform.FindChild("BannerTxt").GetComponent<UILabel>().text = GameManager.Instance.config.store_banner;
		
	}

    /// <summary>
    /// Buys the item at VipSubIndex, so VipSubIndex must point into StoreItems when this is called.
    /// </summary>
    public void PurchaseVipPass()
    {
        GameManager.Instance.BuyIAP(StoreItems[VipSubIndex].sku, false);
    }

    public void BuyFirstOffer()
    {
        if (FirstPurchaseOfferSKU != null)
        {
            GameManager.Instance.BuyIAP(FirstPurchaseOfferSKU, true);
            GameManager.Instance.GoogleAnalytics.LogEvent("OfferPanel", "OfferPanelAction", FirstPurchaseOfferSKU, 0);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("OfferPanel:OfferPanelAction:" + FirstPurchaseOfferSKU);
        }
    }

    /// <summary>
    /// Every value arrives as a string. int.Parse throws if time_remain is not numeric. StartTimer
    /// is switched on only for a positive time and is never switched off here.
    /// </summary>
    public void UpdateFirstPurchaseOffer(string chips, string price, string sku, string time_remain,string cap,string cta,string sub)
    {

        FirstPurchaseOfferSKU = sku;
        TimeLeft = int.Parse(time_remain);
        if(TimeLeft > 0)
        StartTimer = true;

        PurchasableItem offerItem = Unibiller.GetPurchasableItemById(FirstPurchaseOfferSKU);
        // The billing catalog's localized price wins. Otherwise the server price gets a "$ "
        // prefix, so "4.99" becomes "$ 4.99".
        string localPrice = offerItem != null ? offerItem.localizedPriceString : null;
        if (localPrice != null && localPrice.Length > 0)
        {
            string uniLocal = Unibiller.GetPurchasableItemById(FirstPurchaseOfferSKU).localizedPriceString;
            price = uniLocal;
        }
        else
        {
            price = "$ " + price;
        }

        // Dashes become spaces before upper-casing, so "5-million" with price "$ 4.99" shows "5
        // MILLION FOR ONLY $ 4.99".
        chips = chips.Replace("-", " ");

        this.transform.FindChild("FirstPurchaseOffer/PriceLabel").GetComponent<UILabel>().text = chips.ToUpper() + " FOR ONLY " + price;
        this.transform.FindChild("FirstPurchaseOffer/SpecialOfferLabel").GetComponent<UILabel>().text = cap;

        // The video option is shown only for a busted player and is never hidden again here.
        if (GameManager.Instance.player.IsBusted)
        {
            this.transform.FindChild("FirstPurchaseOffer/Videolabel").gameObject.SetActive(true);
            this.transform.FindChild("FirstPurchaseOffer/VideoPlayBtn").gameObject.SetActive(true);
        }

        // Only an exact 0 hides the timer widgets. Any other value, a negative one included, shows
        // them.
        if (TimeLeft == 0)
        {
            this.transform.FindChild("FirstPurchaseOffer/WatchIcon").gameObject.SetActive(false);
            this.transform.FindChild("FirstPurchaseOffer/24OnlyLbl").gameObject.SetActive(false);
            this.transform.FindChild("FirstPurchaseOffer/HrOnlyLbl").gameObject.SetActive(false);
            this.transform.FindChild("FirstPurchaseOffer/TimeLabel").gameObject.SetActive(false);
        }
        else
        {
            this.transform.FindChild("FirstPurchaseOffer/WatchIcon").gameObject.SetActive(true);
            this.transform.FindChild("FirstPurchaseOffer/24OnlyLbl").gameObject.SetActive(true);
            this.transform.FindChild("FirstPurchaseOffer/HrOnlyLbl").gameObject.SetActive(true);
            this.transform.FindChild("FirstPurchaseOffer/TimeLabel").gameObject.SetActive(true);
        }

    }

    private void GetRealData()
    {
        // Subscribes before requesting so that the response is not missed. GetStoreItemsSuccess
        // removes this handler itself.
        GameManager.Instance.onGetStoreItemSuccess += new GameManager.GET_STORE_ITEMS_SUCCESS(GetStoreItemsSuccess);
        GameManager.Instance.GetStoreItems();
    }

    /// <summary>
    /// Sets the VIP banner text from the player's subscription state and formats the buy-button
    /// price the same way the rows do. Unlike the rows, it does not strip ".00".
    /// </summary>
    private void UpdateVipSubscription()
    {
        if(VipSubIndex < 0)
            return;

        this.transform.FindChild("VipSubscription").gameObject.SetActive(true);

        TpStoreItem item = StoreItems[VipSubIndex];

        if (GameManager.Instance.player.vipSubscription.is_vip)
        {
            if (GameManager.Instance.player.vipSubscription.vip_type.Equals("trial"))
            {
                this.transform.FindChild("VipSubscription/VipSubLabel").GetComponent<UILabel>().text = "VIP TRIAL ACTIVE. [FFFFFF]" + GameManager.Instance.player.vipSubscription.vip_days_remain + " DAYS[-] LEFT";
            }
            else
            {
                this.transform.FindChild("VipSubscription/VipSubLabel").GetComponent<UILabel>().text = "SUBSCRIPTION ACTIVE. [FFFFFF]" + GameManager.Instance.player.vipSubscription.vip_days_remain + " DAYS[-] LEFT";
            }
        }
        else
        {
            this.transform.FindChild("VipSubscription/VipSubLabel").GetComponent<UILabel>().text = "Buy Now! And Enjoy [FFFFFF]30 Days[-] As VIP";
        }

        if (item.sku != null)
        {
            string dynamicPrice = item.price.ToUpper();
            // If the catalog lacks the SKU, the upper-cased server price is shown with no "$ "
            // prefix.
            if(Unibiller.GetPurchasableItemById(item.sku) != null)
            {
                Debug.Log("Unibill has this SKU");
                string localPrice = Unibiller.GetPurchasableItemById(item.sku).localizedPriceString;

                if (localPrice != null && localPrice.Length > 0)
                {
                    dynamicPrice = localPrice;
                    Debug.Log("localPrice.IndexOf('₹') > -1 :: " + (dynamicPrice.IndexOf("₹") > -1));


                    if (dynamicPrice.IndexOf("₹") > -1)
                    {
                        // The rupee sign is swapped for "Rs.", so "₹250.00" becomes "Rs.250.00".
                        dynamicPrice = dynamicPrice.Replace("₹", "Rs.");
                        Debug.Log("local price after replacing:: " + dynamicPrice);
                    }
                }
                else
                {
                    dynamicPrice = "$ " + dynamicPrice;
                }

                Debug.Log("Unibill returned " + dynamicPrice);
            }
            Debug.Log(item.sku + ", " + dynamicPrice);
            this.transform.FindChild("VipSubscription/VipBuyBtn").GetComponent<UILabel>().text = dynamicPrice;
        }
        else
        {
            Debug.Log("NO SKU");
            // With no SKU, the raw server price is shown upper-cased.
            this.transform.FindChild("VipSubscription/VipBuyBtn").GetComponent<UILabel>().text = item.price.ToUpper();
        }
    }

    void GetStoreItemsSuccess(SimpleJSON.JSONNode list)
    {
        // Removing the handler means each request is handled once, even if the event fires again
        // later.
        GameManager.Instance.onGetStoreItemSuccess -= new GameManager.GET_STORE_ITEMS_SUCCESS(GetStoreItemsSuccess);
        // The counter rises before the destroyed check, so the response counts even for a closed
        // panel.
        CallResponseCounter++;

        bool anyOffer = false;

        // Unity's == overload treats a destroyed component as null. This stops work on a panel
        // that closed before the response arrived.
        if(this == null)
            return;
        
       
        // Each field is read as a string. Int64.Parse and Boolean.Parse throw on missing or
        // malformed values, which ends this handler before layout.
        for (int i = 0; i < list.Count; i++)
        {
            TpStoreItem item = new TpStoreItem();
            item.id = (string)list[i]["id"];
            item.sku = (string)list[i]["sku"];

            // An item is flagged as VIP only while VipSubIndex is still negative.
            if (item.sku.IndexOf("vip_pass") >= 0 && VipSubIndex < 0)
            {
                item.is_vip_item = true;
            }

            item.name = (string)list[i]["name"];
            item.qty = Int64.Parse((string)list[i]["chips"]);
            item.beg_date = (string)list[i]["beg_date"];
            item.end_date = (string)list[i]["end_date"];
            item.gp = Boolean.Parse((string)list[i]["gp"]);
            item.amz = Boolean.Parse((string)list[i]["amz"]);
            item.ios = Boolean.Parse((string)list[i]["ios"]);
            item.desc1 = (string)list[i]["desc1"];
            item.desc2 = (string)list[i]["desc2"];
            item.desc3 = (string)list[i]["desc3"];
            item.type = (string)list[i]["type"];
            item.icon = (string)list[i]["icon"];
            item.multiplier = (string)list[i]["multiplier"];
            item.enabled = Boolean.Parse((string)list[i]["enabled"]);
            if (list[i]["tag"] != null)
            {
                item.tag = (string)list[i]["tag"];
            }
            item.price = (string)list[i]["price"];
            // An offer counts only when the key exists and its value is not the text "null". The
            // offer's SKU replaces the item's SKU, so buying that row buys the offer.
            if (list[i]["offer"] != null && (list[i]["offer"].Value != "null"))
            {
                item.anyOffer = true;
                anyOffer = true;
                item.offer = new StoreOffer();
                item.offer.chips = Int64.Parse((string)list[i]["offer"]["chips"]);
                item.offer.tag = (string)list[i]["offer"]["tag"];
                item.sku = (string)list[i]["offer"]["sku"];
            }
            else
            {
                item.anyOffer = false;
            }

            StoreItems.Add(item);
        }

        // The panel-wide offer label shows if at least one item carried an offer.
        if (anyOffer)
        {
            this.transform.FindChild("OfferLabel").gameObject.SetActive(true);
        }
        else
        {
            this.transform.FindChild("OfferLabel").gameObject.SetActive(false);
        }


        // Layout waits for the bonus response too: it runs here only when that came first.
        if (CallResponseCounter >= 2)
            AddItemsInScroller();
    }

    /// <summary>
    /// Assumes the free-chips row is the last item. With 5 items it edits "StoreScroller/item4". It
    /// then restarts the countdown from time_left. A UnityException skips the remaining steps
    /// without being reported.
    /// </summary>
    public void OnClaimSuccessfully(string time_left,string next_bonus_val)
    {
        try
        {
            this.transform.FindChild("StoreScroller/item" + (StoreItems.Count - 1).ToString() + "/ChipsLbl").GetComponent<UILabel>().text = "FREE CHIPS";
            this.transform.FindChild("StoreScroller/item" + (StoreItems.Count - 1).ToString() + "/FreeButtoneffect").gameObject.SetActive(false);
            TimeLeft = Int32.Parse(time_left);
            StartTimer = true;
        }
        catch (UnityException) { }
        
    }

    public void DailyBonusResponse(long xp, int time_left)
    {
        // Ignored in offer-only mode, where no store request is made and the counter would never
        // reach 2.
        if (!GameManager.Instance.OpenStoreForAll)
            return;

        CallResponseCounter++;
        XpForClaim = xp;
        TimeLeft = time_left;

        // Equals 2 only when this comes after the store response. Otherwise GetStoreItemsSuccess
        // runs AddItemsInScroller when the items arrive.
        if (CallResponseCounter == 2)
        {
            AddItemsInScroller();
        }
    }

    /// <summary>
    /// Two passes over StoreItems. Non-VIP rows go in a column at x = -325 starting at y = 220 and
    /// stepping down 180, so three rows sit at 220, 40 and -140. VIP rows go in a column at x = 310
    /// starting at y = 127 and stepping down 360. Names keep the list index, so each column can
    /// have gaps in its numbering.
    /// </summary>
    void AddItemsInScroller()
    {
        // A destroyed panel reads as null here too, so no rows are created for a closed panel.
        if (this == null)
            return;
        
        float x = -325;
        float y = 220f;
        float offset = 180;

        for (int i = 0; i < StoreItems.Count; i++)
        {


            if (StoreItems[i].is_vip_item)
                continue;

           
            GameObject row = NGUITools.AddChild(this.transform.FindChild("StoreScroller").gameObject, StoreSinglePrefab);
            row.transform.localPosition = new Vector3(x, y, 0);
            // Called after AddChild so the row's parent chain already reaches this panel, which
            // UpdateWithData reads for StartTimer.
            row.GetComponent<StoreSingleCtrl>().UpdateWithData(StoreItems[i]);
            y -= offset;
            row.name = "item" + i.ToString();
        }

        x = 310;
        y = 127f;
        offset = 360;

        for (int i = 0; i < StoreItems.Count; i++)
        {
            if (!StoreItems[i].is_vip_item)
                continue;

            GameObject row = NGUITools.AddChild(this.transform.FindChild("StoreScroller").gameObject, StoreSinglePrefab);
            row.transform.localPosition = new Vector3(x, y, 0);
            row.GetComponent<StoreSingleCtrl>().UpdateWithData(StoreItems[i]);
            y -= offset;
            row.name = "item" + i.ToString();
        }

        this.transform.FindChild("PreloaderTexture").gameObject.SetActive(false);
    }

    /// <summary>
    /// The start height falls 100 per item from 175, with an extra 200 for exactly four items.
    /// Three items start at -25, and four start at -325. The sprite then tweens to a fixed point at
    /// depth 40.
    /// </summary>
    void PlaySpinAnimation()
    {
        float startY = 175;
        float gap = 100;
        startY = startY - gap * (StoreItems.Count - 1);
        if (StoreItems.Count == 4) { startY = startY - (gap * 2); }

        GameObject spin = NGUITools.AddChild(this.gameObject, SpinPrefab);
        spin.GetComponent<UISprite>().depth = 40;
        spin.GetComponent<TweenPosition>().from = new Vector3(320f, startY, 0f);
        spin.GetComponent<TweenPosition>().to = new Vector3(-109f, 337f, 0f);
        spin.GetComponent<TweenPosition>().enabled = true;
    }

    /// <summary>
    /// The parent's object name picks the screen: "GameplayScreen(Clone)" means the gameplay
    /// screen, and anything else is treated as the lobby. The gold chip animation plays on every
    /// completion, but chips are added only on the first one.
    /// </summary>
    public void OnPlaySpinAnimCompleted()
    {
        if (this.transform.parent.name.Equals("GameplayScreen(Clone)"))
        {
            this.transform.parent.GetComponent<GameplayManager>().PlayGoldChipAnim();

            ShowClaimAnimation++;
            if (ShowClaimAnimation == 1)
            {
                this.transform.parent.GetComponent<GameplayManager>().UpdateTopBarDetail();
            }
        }
        else
        {

            this.transform.parent.GetComponent<LobbyScreenCtrl>().PlayGoldChipAnim();

            ShowClaimAnimation++;
            if (ShowClaimAnimation == 1)
            {
                this.transform.parent.GetComponent<LobbyScreenCtrl>().IncrementChips(this.transform.parent.GetComponent<LobbyScreenCtrl>().ClaimValue);
            }
        }
    }


    /// <summary>
    /// Logs an uncollected bonus when the countdown is not positive in full-store mode, then logs
    /// the screen being returned to. It sets OpenStoreForAll back to true so the next open shows
    /// the full store, then destroys the panel.
    /// </summary>
    void OnCloseAnimCompletion()
    {
        if (TimeLeft <= 0 && GameManager.Instance.OpenStoreForAll)
        {
            GameManager.Instance.GoogleAnalytics.LogEvent("StorePanel", "StoreActions", "BonusNotCollected",0);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("StorePanel:StoreActions:BonusNotCollected");
        }

        if (this.transform.parent.name == "GameplayScreen(Clone)")
        {
            GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("TableScreen"));
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Screen:TableScreen");
        }
        else
        {
            GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("LobbyScreen"));
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Screen:LobbyScreen");
        }
        
        GameManager.Instance.OpenStoreForAll = true;
        GameObject.Destroy(this.gameObject);
    }
}
