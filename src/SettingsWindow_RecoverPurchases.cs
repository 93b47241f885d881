using MonetizationTools;
using TMPro;
using UnityEngine;

public class SettingsWindow_RecoverPurchases : MonoBehaviour
{
    public TextMeshProUGUI lastPaymentCode;
    public ShoppingEngine shoppingEngine;

    public void OnEnable()
    {
        lastPaymentCode.text = shoppingEngine.LastReceivedPurchase;
    }
    /// <summary>
    /// Asks the store again for paid purchases whose items were not given, and gives them as a
    /// purchase's result is given, through the settings window's shopping manager.
    /// </summary>
    public void OnRecoverBtn()
    {
        shoppingEngine.VerifyPurchases(GetComponentInParent<SettingWindow_Manager>().shoppingManager.ShoppingCallBack);
        OnEnable();
    }
}
