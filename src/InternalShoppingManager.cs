/*
 * Spends gems on in-game purchases. The first overload runs the callback and then subtracts the
 * price when gems suffice. Otherwise it logs a low-gem event and, depending on a remote setting,
 * opens the gems page or raises the low-gem event. The second overload reports the outcome through
 * a bool callback.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/InternalShoppingManager")]
public class InternalShoppingManager : ScriptableObject
{
    [SerializeField] Currency gems;
    [SerializeField] GameEvent OnNotEnoughGem;
    [SerializeField] GameEvent OnLowGem;
    [SerializeField] ShopOpener shopOpener;
    [SerializeField] MainInfo_RemoteConfigData mainInfo_Remote;

    public void Purchase(int price, System.Action onPurchased, string item)
    {
        // A price equal to the gem count is accepted: 30 gems buy a 30-gem item and leave 0.
        if (gems.Count >= price && onPurchased != null)
        {
            onPurchased.Invoke();
            gems.Sub(price);
        }
        else
        {
            HappyAnalyticEvents.LogEvent("Shop:Low:" + item, "Shop_Low_" + item, "");
            if (!mainInfo_Remote.LowGemSpecial)
                shopOpener.OpenGemsPage("");
            else
                OnLowGem.Raise();
        }
    }

    public void Purchase(int price, System.Action<bool> shoppingCallback)
    {
        if (gems.Count >= price && shoppingCallback != null)
        {
            shoppingCallback.Invoke(true);
            gems.Sub(price);
        }
        else
        {
            shoppingCallback.Invoke(false);
        }
    }
}
