/*
 * Shopping engine asset type that adds nothing to ShoppingEngine.
 */
using UnityEngine;
using UnityEngine.Events;


namespace MonetizationTools
{
    [CreateAssetMenu(menuName = "ShoppingEngine/GlobalStoreEngine")]
    public class GlobalStoreEngine : ShoppingEngine
    {
    }
}
