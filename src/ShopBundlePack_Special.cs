/*
 * Special bundle card that, after the base setup, passes the first energy purchase's amount
 * divided by 60 as the "Value" parameter of the unlimited-energy text.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopBundlePack_Special : ShopBundleBase
{
    [SerializeField] I2.Loc.LocalizationParamsManager unlimitedEnergyLocalParams;


    public override void UpdateUI(ShoppingItem shoppingItem, Sprite sprite, Sprite bannerSprite)
    {
        base.UpdateUI(shoppingItem, sprite, bannerSprite);

        for (int i = 0; i < shoppingItem.purchases.Count; i++)
        {
            if (shoppingItem.purchases[i].type == CurrencyType.Energy)
            {
                // Integer division, so an amount of 150 shows 2.
                unlimitedEnergyLocalParams.SetParameterValue("Value", (shoppingItem.purchases[i].amount / 60).ToString(), true);
                break;
            }
        }
    }
}
