using UnityEngine;
using Newtonsoft.Json;

namespace MonetizationTools
{
    /// <summary>
    /// Holds two engine assets to combine in one engine.
    /// </summary>
    [CreateAssetMenu(menuName = "ShoppingEngine/DoubleEngine")]
    public class DoubleEngine : ShoppingEngine
    {
        public ZarinEngine zarinEngine;
        public GlobalStoreEngine globalStoreEngine;
    }
}
