using UnityEngine;

namespace MonetizationTools
{

    /// <summary>
    /// Holds two engine assets to combine in one engine.
    /// </summary>
    [CreateAssetMenu(menuName = "ShoppingEngine/NativeDoubleEngine")]
    public class NativeDoubleEngine : ShoppingEngine
    {
        public ZarinEngine zarinEngine;
        public CafeBazaarEngine cafeBazaarEngine;
    }
}
