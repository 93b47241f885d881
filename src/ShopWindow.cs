/*
 * Shop window that moves a marker to the current tab, shows only the matching page, and sets a
 * localized title.
 */
using I2.Loc;
using UnityEngine;

public class ShopWindow : ShopWindowBase
{
    [SerializeField] private Transform currentTab;
    [SerializeField] private TMPro.TextMeshProUGUI titleText;
    [SerializeField] private Transform[] tabs;
    [SerializeField] private GameObject[] pages;

    protected override void SetPage()
    {
        // The page enum value is used as the index into tabs and pages, so both arrays must follow
        // the enum's order.
        currentTab.position = tabs[(int)shopOpener.CurrentShopPage].position;

        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(i == (int)shopOpener.CurrentShopPage);
        }

        // The title's term key is "UI/" plus the page's enum name, so Gems gives "UI/Gems".
        titleText.text = new LocalizedString("UI/" + shopOpener.CurrentShopPage.ToString()).ToString();
    }
}
