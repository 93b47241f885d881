/*
 * Purchase window for the booster held by the shared BoosterWindowsManager. On enable it adds the
 * price to the base name and image. Buying spends gems through InternalShoppingManager and adds
 * three boosters on success. The gem bar opens the shop's gems page.
 */
using TMPro;
using UnityEngine;

public class BoosterPurchaseWindow : BoosterWindow
{
    [SerializeField] TextMeshProUGUI priceText;
    const int purchaseCount = 3;
    [SerializeField] InternalShoppingManager internalShoppingManager;
    [SerializeField] ShopOpener shopOpener;

    protected override void OnEnable()
    {
        base.OnEnable();
        priceText.text = boosterWindowsManager.Booster.Price.ToString();
    }

    public void Purchase()
    {
        // The analytics item is the manager's reason and the booster type joined by a colon, such
        // as "map:Hammer".
        internalShoppingManager.Purchase(boosterWindowsManager.Booster.Price, OnPurchased, boosterWindowsManager.reason + ":" + boosterWindowsManager.Booster.Type.ToString());
    }

    private void OnPurchased()
    {
        boosterWindowsManager.Booster.Add(purchaseCount, true);
    }

    public void OnGemBarClicked()
    {
        shopOpener.OpenGemsPage(boosterWindowsManager.reason + ":" + boosterWindowsManager.Booster.Type.ToString());
    }
}
