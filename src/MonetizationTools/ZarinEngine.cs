using UnityEngine;

namespace MonetizationTools
{
    /// <summary>
    /// Sells through Zarinpal payments.
    /// </summary>
    [CreateAssetMenu(menuName = "ShoppingEngine/ZarinEngine")]
    public class ZarinEngine : ShoppingEngine
    {
    }
}
