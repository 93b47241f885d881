/*
 * On start, checks whether the shop has a character offer. If its single purchase is still
 * purchasable, the offer goes to the foreground character offer button; otherwise it is removed
 * from the active packs.
 */
using UnityEngine;

public class OfferManager : MonoBehaviour
{
    [Header("info")]
    public MenuHelperStat menuHelperStat;

    private void Start()
    {
        Character_SetOffer();
    }

    private void Character_SetOffer()
    {
        HappyShopEnum shopEnum = HappyShopEnum.character;
        if (HappyShop.instance.Offer_byType(shopEnum) != null)
        {
            if (!Character_CanActive(HappyShop.instance.Offer_byType(shopEnum)))
            {
                HappyShop.PackActive_Remove(HappyShop.instance.Offer_byType(shopEnum), false);
            }
            else
            {
                Debug.Log(">>> Offer exist    type: " + shopEnum);
                menuHelperStat.allForegroundManager.characterOfferBtn.SetData(HappyShop.instance.Offer_byType(shopEnum));
            }
        }
    }

    private bool Character_CanActive(ShoppingItem itemInfo)
    {
        bool canBuy = false;
        // Only offers with exactly one purchase can pass; any other count returns false, which
        // leads to the offer being removed.
        if (itemInfo.purchases.Count == 1)
        {
            canBuy = menuHelperStat.specialOfferInfo.CharacterOffer_Purchasable(itemInfo.purchases[0].info);
        }
        return canBuy;
    }
}
