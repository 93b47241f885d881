using MonetizationTools;
using TMPro;
using UnityEngine;

public class SettingsWindow_RecoverPurchases : MonoBehaviour
{
    public TextMeshProUGUI lastPaymentCode;
    public ShoppingEngine shoppingEngine;

    public void OnEnable()
    {
    }
    public void OnRecoverBtn()
    {
    }
}
