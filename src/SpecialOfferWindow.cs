/*
 * Fills the special offer window each time it opens. It shows the timer only while counting down,
 * lays out the offer's purchases in a container prefab, and writes the title and price before the
 * base class starts the timer. While enabled, it supplies currency sprites to SpecialContainer
 * through the static event. A click sends the current offer to the shop for purchase and logs an
 * analytics event.
 */
using MonetizationTools;

using System;
using System.Collections.Generic;

using TMPro;

using UnityEngine;

public class SpecialOfferWindow : SpecialOfferUI
{

    #region Fields

    [SerializeField]
    private SpecialContainer[] specialContainers;

    [SerializeField]
    private Transform bundleItemsParent;

    [SerializeField]
    private CurrencySpriteProvider currencySpriteProvider;

    [SerializeField]
    private TextMeshProUGUI priceText;

    [SerializeField]
    private TextMeshProUGUI titleText;

    [SerializeField]
    private ShoppingManager shoppingManager;

    [NonSerialized]
    private bool hasInstantiated;

    private SpecialContainer specialContainer;
    private List<PurchaseClass> items;
    public MenuHelperStat menuHelperStat;

    #endregion Fields

    #region Methods

    protected override void OnEnable()
    {
        timeText.transform.parent.gameObject.SetActive(specialOfferInfo.IsCountingDown);

        // Added on every enable and removed on disable.
        SpecialContainer.GetCurrencySprite += GetCurrencySprite;

        items = SpecialOfferInfo.SpecialOffer.purchases;

        // Only the first enable creates the container; later enables reuse it, whatever the
        // purchase count.
        if (!hasInstantiated)
        {
            // Prefab i is picked for i+1 purchases, capped at the last prefab; e.g. three prefabs
            // and five purchases pick index 2. An offer with no purchases would index -1 and
            // throw.
            if (items.Count > specialContainers.Length)
            {
                specialContainer = Instantiate(specialContainers[specialContainers.Length - 1], bundleItemsParent);
            }
            else
            {
                specialContainer = Instantiate(specialContainers[items.Count - 1], bundleItemsParent);
            }

            hasInstantiated = true;
        }

        titleText.text = specialOfferInfo.TopTitleText;

        specialContainer.OnEnabled(items);
        priceText.text = SpecialOfferInfo.SpecialOffer.priceString();

        // Called last, so the sale texts and the timer start after the container and labels are
        // filled.
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        SpecialContainer.GetCurrencySprite -= GetCurrencySprite;
    }

    public override void OnClick()
    {
        shoppingManager.Purchase(specialOfferInfo.SpecialOffer);
        HappyAnalyticEvents.LogEvent("SpecialOffer:Clicked", "SpecialOffer_Clicked", "");
    }

    private Sprite GetCurrencySprite(CurrencyType type)
    {
        return currencySpriteProvider.GetCurrencyHQSprite(type);
    }

    #endregion Methods
}
