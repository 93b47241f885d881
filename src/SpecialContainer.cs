/*
 * Fills a row of bundle item widgets from a list of purchases, pairing them by position and
 * fetching each currency's sprite through a static event.
 */
using MonetizationTools;

using System;
using System.Collections.Generic;

using UnityEngine;

public class SpecialContainer : MonoBehaviour
{
    #region Fields

    [SerializeField]
    private List<BundleItem> specialItems;

    #endregion Fields

    #region Events

    /// <summary>
    /// Invoked with no null check, so a handler, such as the one SpecialOfferWindow adds, has to be
    /// attached before OnEnabled runs.
    /// </summary>
    public static event Func<CurrencyType, Sprite> GetCurrencySprite;

    #endregion Events

    #region Methods

    public void OnEnabled(List<PurchaseClass> items)
    {
        // Stops at the shorter list, so extra purchases or extra widgets are left untouched.
        for (int i = 0; i < items.Count && i < specialItems.Count; i++)
        {
            if (items[i].type == CurrencyType.Energy)
            {
                specialItems[i].UpdateAsEnergy(items[i].amount, GetCurrencySprite(items[i].type));
            }
            else
            {
                specialItems[i].UpdateUI(items[i].amount, GetCurrencySprite(items[i].type));
            }
        }
    }

    #endregion Methods
}
