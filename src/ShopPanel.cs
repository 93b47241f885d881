/*
 * Shop window that sets every tab and page to the state of the current shop page.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : ShopWindowBase
{
    [SerializeField] private ShopTab[] shopTabs;
    [SerializeField] private ShopPage[] shopPages;

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void SetPage()
    {
        // Tabs and pages share one index, so shopPages needs at least as many entries as shopTabs.
        for (int i = 0; i < shopTabs.Length; i++)
        {
            shopTabs[i].SetState(shopOpener.CurrentShopPage);
            shopPages[i].SetState(shopOpener.CurrentShopPage);
        }
    }
}
