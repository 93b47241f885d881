/*
 * Fills a special-offer window from the first shop item whose type is "special", and buys that
 * item on click. Each time the object is enabled, OnEnable writes the price and banner, reads the
 * energy, gem and NoBurn amounts from the item's purchases, and looks up tagged texts for the sale
 * and off labels. The item property repeats the shop lookup on every read, so each step uses the
 * current shop list.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

public class DefaultSpecialOfferWindow : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI saleText;
    [SerializeField] private TextMeshProUGUI offText;
    [SerializeField] private TextMeshProUGUI priceText;
    [SerializeField] private TextMeshProUGUI bannerText;
    [SerializeField] private LocalizationParamsManager unlimitedEnergyLocalParams;
    [SerializeField] private TextMeshProUGUI gemsCountText;
    [SerializeField] private LocalizationParamsManager boostersCountsLocalParams;

    [SerializeField] private ShoppingManager shoppingManager;

    /// <summary>
    /// Looked up again on every read and indexed at element 0, so the "special" list must hold at
    /// least one item whenever the window is enabled or clicked.
    /// </summary>
    private ShoppingItem item => MonetizationTools.Shopping.itemsByType("special")[0];

    private void OnEnable()
    {
        priceText.text = item.priceString();
        bannerText.text = BannerText;

        SetBundleItemsTexts();
        SetSaleTexts();
    }

    public void OnClick()
    {
        shoppingManager.Purchase(item);
    }
    
    private void SetBundleItemsTexts()
    {
        // 60 is the value used when the bundle has no energy purchase; after the division by 60
        // below it shows as 1.
        int unlimitedEnergy = 60;
        for (int i = 0; i < item.purchases.Count; i++)
        {
            if (item.purchases[i].type == CurrencyType.Energy)
            {
                // Only the first energy entry counts, because the loop breaks on it; gems and
                // boosters below follow the same rule.
                unlimitedEnergy = item.purchases[i].amount;
                break;
            }
        }

        int gems = 100;
        for (int i = 0; i < item.purchases.Count; i++)
        {
            if (item.purchases[i].type == CurrencyType.Gem)
            {
                gems = item.purchases[i].amount;
                break;
            }
        }

        int boosters = 1;
        for (int i = 0; i < item.purchases.Count; i++)
        {
            if (item.purchases[i].type == CurrencyType.NoBurn)
            {
                boosters = item.purchases[i].amount;
                break;
            }
        }

        // Energy is shown in units of 60 using integer division: 150 shows as 2, and any amount
        // under 60 shows as 0.
        unlimitedEnergyLocalParams.SetParameterValue("Value", (unlimitedEnergy / 60).ToString());
        gemsCountText.text = gems.ToString();
        boostersCountsLocalParams.SetParameterValue("Value", boosters.ToString());
    }

    private void SetSaleTexts()
    {
        // Each getter searches the texts on its own, so a tag can be searched up to twice per
        // label. A missing tag hides the label, and for the off label its parent object is hidden
        // too.
        saleText.gameObject.SetActive(SaleText != null);
        offText.transform.parent.gameObject.SetActive(OffText != null);
        if(SaleText!=null)
            saleText.text = SaleText;

        if(OffText != null)
            offText.text = OffText;
    }

    private string BannerText
    {
        get
        {
            for (int i = 0; i < item.texts.Count; i++)
            {
                if (item.texts[i].tag == "title")
                {
                    // Only the first "title" text is used, localized under the "Shop/" term
                    // prefix; with no match the banner text is set to null.
                    return new LocalizedString("Shop/" + item.texts[i].key).ToString();
                }
            }
            return null;
        }
    }

    private string SaleText
    {
        get
        {
            for (int i = 0; i < item.texts.Count; i++)
            {
                if (item.texts[i].tag == "sale")
                {
                    return new LocalizedString("Shop/" + item.texts[i].key).ToString();
                }
            }
            return null;
        }
    }

    private string OffText
    {
        get
        {
            for (int i = 0; i < item.texts.Count; i++)
            {
                if (item.texts[i].tag == "off")
                {
                    return new LocalizedString("Shop/" + item.texts[i].key).ToString();
                }
            }
            return null;
        }
    }
}
