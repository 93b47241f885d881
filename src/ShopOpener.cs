/*
 * Opens the shop at a chosen page. Each public method records the page in CurrentShopPage and logs
 * an analytics event when a reason is given. It then raises the full-shop event for shop type 0 or
 * the panel event for any other type.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/ShopOpener")]
public class ShopOpener : ScriptableObject
{
    [SerializeField] GameEvent OpenShopEvent;
    [SerializeField] GameEvent OpenShopEvent_Panel;
    [SerializeField] MainInfo_RemoteConfigData mainInfo_Remote;

    public ShopPage CurrentShopPage { get; set; }

    public enum ShopPage
    {
        Bundles,
        Boosters,
        Gems
    }

    public void OpenBundlesPage(string reason)
    {
        OpenPage(ShopPage.Bundles, reason);
    }

    public void OpenBoostersPage(string reason)
    {
        OpenPage(ShopPage.Boosters, reason);
    }

    public void OpenGemsPage(string reason)
    {
        OpenPage(ShopPage.Gems, reason);
    }

    void OpenPage(ShopPage shopPage, string reason)
    {
        CurrentShopPage = shopPage;
        // An empty reason skips analytics; the Gems page with reason "booster" logs
        // "Shop:Gems:booster".
        if (reason != "")
            HappyAnalyticEvents.LogEvent("Shop:" + shopPage.ToString() + ":" + reason, "Shop_" + shopPage.ToString() + "_" + reason, "");

        if (mainInfo_Remote.ShopType == 0)
            OpenShopEvent.Raise();
        else
            OpenShopEvent_Panel.Raise();
    }
}
