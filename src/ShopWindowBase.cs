/*
 * Base shop window. On enable it draws the page stored in ShopOpener; the Go methods change that
 * page, log an analytics event outside the tutorial, and redraw. Disabling the window raises the
 * shop-closed event.
 */
using UnityEngine;

public class ShopWindowBase : MonoBehaviour
{
    [SerializeField] protected ShopOpener shopOpener;
    [SerializeField] protected GameEvent OnShopClosed; 

    protected virtual void OnEnable()
    {
        SetPage();
    }

    private void OnDisable()
    {
        OnShopClosed.Raise();
    }

    public void GoBundlesPage()
    {
        ChangePage(ShopOpener.ShopPage.Bundles);
    }

    public void GoBoostersPage()
    {
        ChangePage(ShopOpener.ShopPage.Boosters);
    }

    public void GoGemsPage()
    {
        ChangePage(ShopOpener.ShopPage.Gems);
    }

    protected void ChangePage(ShopOpener.ShopPage shopPage)
    {
        // The page is stored in ShopOpener first, so SetPage and later shop openings see the new
        // value.
        shopOpener.CurrentShopPage = shopPage;

        if (!MapTutorialManager.IsTutorialRunning)
        {
            // For the Gems page this logs "Shop:Gems:Tab" and "Shop_Gems_Tab".
            HappyAnalyticEvents.LogEvent("Shop:" + shopPage.ToString() + ":Tab", "Shop_" + shopPage.ToString() + "_Tab", "");
        }

        SetPage();
    }

    protected virtual void SetPage()
    {
    }

}
