/*
 * Bundle view that also sets a banner image from the third sprite argument, after the base setup
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopBundle : ShopBundleBase
{
    [SerializeField] private Image banner;

    public override void UpdateUI(ShoppingItem shoppingItem, Sprite sprite, Sprite bannerSprite)
    {
        base.UpdateUI(shoppingItem, sprite, bannerSprite);
        banner.sprite = bannerSprite;
    }

}
