/*
 * Fills and handles one store row created by StorePanelCtrl. UpdateWithData copies a TpStoreItem
 * into the row's labels and icon. It prefers the billing catalog's localized price and switches
 * the layout for VIP items, offers and tags. A click buys the item's SKU. The row finds its panel
 * two levels up (row, then StoreScroller, then panel), so it must be parented before
 * UpdateWithData or OnClick runs.
 */
using UnityEngine;
using System;
public class StoreSingleCtrl : MonoBehaviour {


    /// <summary>
    /// Set by UpdateWithData. OnOptSelection buys with its SKU.
    /// </summary>
    public TpStoreItem ItemDetail;
	// Use this for initialization
	void Start () {
	}
	
    /// <summary>
    /// NGUI sends OnClick to the clicked object. A row whose object name contains "vip_item" asks
    /// the panel to buy the VIP pass, and any other row buys its own SKU.
    /// </summary>
    void OnClick()
    {
        
        if (this.transform.name.IndexOf("vip_item") > -1)
        {
            this.transform.parent.parent.GetComponent<StorePanelCtrl>().PurchaseVipPass();
        }
        else
        {
            OnOptSelection();
        }
    }

    public void OnOptSelection()
    {
        GameManager.Instance.BuyIAP(ItemDetail.sku, false);
        Debug.Log("** Store item " + ItemDetail.sku);
    }

    public void UpdateWithData(TpStoreItem data)
    {
        // Null data leaves the row exactly as it was.
        if (data == null)
            return;

        ItemDetail = data;
        // True when the panel's timer runs and the item is free or has no SKU. In that case the
        // labels, icon, price and VIP layout keep their prefab state, but the offer and tag block
        // below still runs.
        bool skipDetails = this.transform.parent.parent.GetComponent<StorePanelCtrl>().StartTimer
            && (ItemDetail.sku == null || ItemDetail.sku.Length < 1 || ItemDetail.price.Equals("Free"));

        if (!skipDetails)
        {
            // For "bombs" items the count label shows the item name instead of a formatted chip
            // amount.
            if (ItemDetail.type.Equals("bombs"))
            {
                this.transform.FindChild("ChipsLbl").GetComponent<UILabel>().text = ItemDetail.name;
                this.transform.FindChild("ChipsStaticLbl").GetComponent<UILabel>().text = "BOMBS";
            }
            else
            {
                this.transform.FindChild("ChipsLbl").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(ItemDetail.qty);
            }
            // Loads the icon from Resources by the path in the item. If no texture is found there,
            // the cast yields null.
            this.transform.FindChild("Icon").GetComponent<UITexture>().mainTexture = Resources.Load(ItemDetail.icon) as Texture;

            if (ItemDetail.sku != null)
            {
                // The price shown is the catalog's localized string when present, with the rupee
                // sign turned into "Rs.". When the catalog knows the SKU but has no string, the
                // server price gets a "$ " prefix.
                string dynamicPrice = ItemDetail.price.ToUpper();
                if (Unibiller.GetPurchasableItemById(ItemDetail.sku) != null)
                {
                    

                    string localPrice = Unibiller.GetPurchasableItemById(ItemDetail.sku).localizedPriceString;

                    if (localPrice != null && localPrice.Length > 0)
                    {
                        dynamicPrice = localPrice;

                        if (dynamicPrice.IndexOf("₹") > -1)
                        {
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
                Debug.Log(ItemDetail.sku + ", " + dynamicPrice);
                if (dynamicPrice.IndexOf("Rs.") > -1)
                {
                    // Every ".00" is removed from rupee prices, so "₹250.00" becomes "Rs.250".
                    dynamicPrice = dynamicPrice.Replace(".00", string.Empty);
                }

                // A multiplier of "0" means no suffix. Otherwise it is appended, so "$ 4.99" with
                // multiplier "2" shows "$ 4.99 *2".
                if (ItemDetail.multiplier.Equals("0"))
                {
                    this.transform.FindChild("PriceLbl").GetComponent<UILabel>().text = dynamicPrice;
                }
                else
                {
                    this.transform.FindChild("PriceLbl").GetComponent<UILabel>().text = dynamicPrice + " *" + ItemDetail.multiplier;
                }
            }
            else
            {
                Debug.Log("NO SKU");
                if (ItemDetail.multiplier.Equals("0"))
                {
                    this.transform.FindChild("PriceLbl").GetComponent<UILabel>().text = ItemDetail.price.ToUpper();
                }
                else
                {
                    this.transform.FindChild("PriceLbl").GetComponent<UILabel>().text = ItemDetail.price.ToUpper() + " *" + ItemDetail.multiplier;
                }
            }

            // VIP rows hide the chip labels and base, then show VIP labels at fixed positions and
            // scales with the item's name and three descriptions.
            if (ItemDetail.is_vip_item)
            {
                this.transform.FindChild("Base").gameObject.SetActive(false);
                this.transform.FindChild("ChipsStaticLbl").gameObject.SetActive(false);
                this.transform.FindChild("ChipsLbl").gameObject.SetActive(false);
                this.transform.FindChild("VipBase").gameObject.SetActive(true);
                this.transform.FindChild("VipDays").gameObject.SetActive(true);
                this.transform.FindChild("VipDaysLbl").gameObject.SetActive(true);
                this.transform.FindChild("VipPassLbl").gameObject.SetActive(true);
                this.transform.FindChild("VipDesc3").gameObject.SetActive(true);
                this.transform.FindChild("Icon").gameObject.transform.localPosition = new Vector3(-215, 93, -1);
                this.transform.FindChild("Icon").gameObject.transform.localScale = new Vector3(192, 192, 1);
                this.transform.FindChild("PriceLbl").gameObject.transform.localPosition = new Vector3(140, -95, 0);
                this.transform.FindChild("PriceLbl").gameObject.transform.localScale = new Vector3(50, 50,1);


                this.transform.FindChild("VipPassLbl").gameObject.transform.localPosition = new Vector3(-150, 125, 0);
                this.transform.FindChild("VipPassLbl").gameObject.transform.localScale = new Vector3(52, 52, 1);
                this.transform.FindChild("VipDays").gameObject.transform.localPosition = new Vector3(-150, 75, 0);
                this.transform.FindChild("VipDays").gameObject.transform.localScale = new Vector3(42, 42, 1);
                this.transform.FindChild("VipDaysLbl").gameObject.transform.localPosition = new Vector3(-150, 30, 0);
                this.transform.FindChild("VipDaysLbl").gameObject.transform.localScale = new Vector3(28, 28, 1);
                this.transform.FindChild("VipDesc3").gameObject.transform.localPosition = new Vector3(-150, 0, 0);
                this.transform.FindChild("VipDesc3").gameObject.transform.localScale = new Vector3(26, 26, 1);
                this.transform.FindChild("VipPassLbl").GetComponent<UILabel>().text = ItemDetail.name;
                this.transform.FindChild("VipDays").GetComponent<UILabel>().text = ItemDetail.desc1;
                this.transform.FindChild("VipDaysLbl").GetComponent<UILabel>().text = ItemDetail.desc2;
                this.transform.FindChild("VipDesc3").GetComponent<UILabel>().text = ItemDetail.desc3;
            }
        }

        if (ItemDetail.anyOffer)
        {
            this.transform.FindChild("OfferBase").gameObject.SetActive(true);
            this.transform.FindChild("OfferLbl").gameObject.SetActive(true);
            this.transform.FindChild("OldChipsLbl").gameObject.SetActive(true);
            this.transform.FindChild("LineTexture").gameObject.SetActive(true);

            this.transform.FindChild("OfferLbl").GetComponent<UILabel>().text = ItemDetail.tag;
            // Both amounts use the current culture's group separators. The strike line is 16 units
            // per character of the old amount, so "1,000,000" (9 characters) gets width 144.
            this.transform.FindChild("OldChipsLbl").GetComponent<UILabel>().text = String.Format("{0:n0}", ItemDetail.qty);
            this.transform.FindChild("ChipsLbl").GetComponent<UILabel>().text = String.Format("{0:n0}", ItemDetail.offer.chips);

            this.transform.FindChild("ChipsLbl").transform.localPosition = new Vector3(-160, 40,0);
            this.transform.FindChild("OldChipsLbl").transform.localPosition = new Vector3(-160, 3, 0);
            this.transform.FindChild("ChipsStaticLbl").transform.localPosition = new Vector3(-160, -28, 0);

            int oldChipsLength = this.transform.FindChild("OldChipsLbl").GetComponent<UILabel>().text.Length;
            this.transform.FindChild("LineTexture").transform.localScale = new Vector3(16 * oldChipsLength, this.transform.FindChild("LineTexture").transform.localScale.y, this.transform.FindChild("LineTexture").transform.localScale.z);

        }
        else if (ItemDetail.tag != null && ItemDetail.tag.Length > 0)
        {
            this.transform.FindChild("OfferBase").gameObject.SetActive(true);
            this.transform.FindChild("OfferLbl").gameObject.SetActive(true);
            if (ItemDetail.is_vip_item)
            {
                this.transform.FindChild("ChipsLbl").gameObject.SetActive(false);
            }
            else
            {
                this.transform.FindChild("ChipsLbl").gameObject.SetActive(true);
            }

            this.transform.FindChild("OfferLbl").GetComponent<UILabel>().text = ItemDetail.tag;
        }
        else if (ItemDetail.is_vip_item)
        {
            Debug.Log("Nothing to do ");
        }
        else
        {
            this.transform.FindChild("ChipsLbl").gameObject.SetActive(true);
        }
    }
}
