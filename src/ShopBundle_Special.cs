/*
 * Special bundle that also shows its energy amount as a count of 60-unit blocks.
 */
using I2.Loc;
using UnityEngine;

public class ShopBundle_Special : ShopBundle
{
    [SerializeField] private LocalizationParamsManager unlimitedEnergyLocalParams;

    public override void UpdateUI(ShoppingItem shoppingItem, Sprite sprite, Sprite bannerSprite)
    {
        base.UpdateUI(shoppingItem, sprite, bannerSprite);

        for (int i = 0; i < shoppingItem.purchases.Count; i++)
        {
            if (shoppingItem.purchases[i].type == CurrencyType.Energy)
            {
                // Only the first energy purchase is used, with integer division, so 180 shows as
                // 3. With no energy purchase the parameter is left unchanged.
                unlimitedEnergyLocalParams.SetParameterValue("Value", (shoppingItem.purchases[i].amount / 60).ToString());
                return;
            }
        }

    }
}
