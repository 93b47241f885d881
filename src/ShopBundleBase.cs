/*
 * Shows one shop bundle: its name, price, an optional guid label and up to bundleItems.Length
 * purchase icons; clicking buys the item. UpdateUI stores the item and fills the views. OnEnable
 * calls SetTexts again, which does nothing until an item has been set. Currency sprites come from
 * the static GetCurrencySprite delegate, which a bundle manager subscribes to while it is enabled.
 */
using System;
using I2.Loc;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopBundleBase : MonoBehaviour
{
    [SerializeField] protected TextMeshProUGUI bundleNameText;
    [SerializeField] protected TextMeshProUGUI priceText;
    [SerializeField] private TextMeshProUGUI guidText;
    [SerializeField] protected BundleItem[] bundleItems;
    [SerializeField] protected ShoppingManager shoppingManager;
    [SerializeField] protected Image image;
    [SerializeField] protected Image guidImage;

    protected ShoppingItem shoppingItem;

    /// <summary>
    /// Static, so every bundle shares one provider; with no handler attached, icons get a null
    /// sprite.
    /// </summary>
    public static Func<CurrencyType, Sprite> GetCurrencySprite;

    private void OnEnable()
    {
        SetTexts();
    }

    public virtual void UpdateUI(ShoppingItem shoppingItem, Sprite sprite, Sprite guidSprite)
    {
        this.shoppingItem = shoppingItem;
        image.sprite = sprite;

        if (guidImage != null)
        {
            guidImage.sprite = guidSprite;
        }

        SetTexts();

        // Energy entries and amounts of zero or less get no icon slot. For example, purchases
        // [Energy 120, Gem 50, NoBurn 0] leave only Gem 50, in slot 0.
        List<PurchaseClass> purchaseClasses = shoppingItem.purchases.FindAll(x => x.amount > 0 && x.type != CurrencyType.Energy);

        for (int i = 0; i < bundleItems.Length; i++)
        {
            // Slots past the filtered count are hidden, and purchases past the slot count are not
            // shown.
            bool activate = i < purchaseClasses.Count;
            if (activate)
            {
                bundleItems[i].UpdateUI(purchaseClasses[i].amount, GetCurrencySprite?.Invoke(purchaseClasses[i].type));
            }

            bundleItems[i].gameObject.SetActive(activate);
        }
    }

    protected void SetTexts()
    {
        if (shoppingItem == null) return;
        // The name uses the first text entry whatever its tag, so the item's texts list must not
        // be empty.
        bundleNameText.text = new LocalizedString("Shop/" + shoppingItem.texts[0].key).ToString();
        priceText.text = shoppingItem.priceString();
        if (guidImage != null)
        {
            // The label shows only when a "guid" text exists. guidText is written only when
            // guidImage is assigned.
            guidImage.gameObject.SetActive(GetGuidText != "" && GetGuidText != null);
            guidText.text = GetGuidText;
        }
    }

    public void OnClick()
    {
        shoppingManager.Purchase(shoppingItem);
    }

    private string GetGuidText
    {
        get
        {
            for (int i = 0; i < shoppingItem.texts.Count; i++)
            {
                if (shoppingItem.texts[i].tag == "guid")
                {
                    return new LocalizedString("Shop/" + shoppingItem.texts[i].key).ToString();
                }
            }
            return "";
        }
    }
}
