using UnityEngine;

namespace MonetizationTools
{
    /// <summary>
    /// Sells through the CafeBazaar store.
    /// </summary>
    [CreateAssetMenu(menuName = "ShoppingEngine/CafeBazaarEngine")]
    public class CafeBazaarEngine : ShoppingEngine
    {
    }
}
