/*
 * Shows one gem pack: the amount from its first purchase, its price, optional extra and guid
 * labels, and buys the item on click. UpdateUI stores the item and fills the views. OnEnable
 * repeats the price and label update, which is skipped until an item has been set.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopGemPack : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI countText;
    [SerializeField] private TextMeshProUGUI priceText;
    [SerializeField] private TextMeshProUGUI extraText;
    [SerializeField] private TextMeshProUGUI guidText;
    [SerializeField] private ShoppingManager shoppingManager;
    [SerializeField] private Image image;
    [SerializeField] private Image guidImage;
    private ShoppingItem shoppingItem;


    private void OnEnable()
    {
        SetPriceText();
    }

    public void UpdateUI(ShoppingItem shoppingItem, Sprite sprite, Sprite guidSprite)
    {
        this.shoppingItem = shoppingItem;
        image.sprite = sprite;
        guidImage.sprite = guidSprite;
        // The count comes from the first purchase only, so the item needs at least one purchase.
        countText.text = shoppingItem.purchases[0].amount.ToString();
        SetPriceText();
    }

    private void SetPriceText()
    {
        if (shoppingItem == null) return;
        priceText.text = shoppingItem.priceString();
        // Each getter searches the texts again on every read. A label is visible only when its tag
        // exists, because a missing tag returns an empty string.
        extraText.gameObject.SetActive(GetExtraText != "" && GetExtraText != null);
        extraText.text = GetExtraText;

        guidImage.gameObject.SetActive(GetGuidText != "" && GetGuidText != null);
        guidText.text = GetGuidText;
    }

    public void OnClick()
    {
        shoppingManager.Purchase(shoppingItem);
    }

    private string GetExtraText
    {
        get
        {
            for (int i = 0; i < shoppingItem.texts.Count; i++)
            {
                if (shoppingItem.texts[i].tag == "extra")
                {
                    // The first matching "extra" text is used; with no match the result is an
                    // empty string, not null.
                    return new LocalizedString("Shop/" + shoppingItem.texts[i].key).ToString();
                }
            }
            return "";
        }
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
