using System.Collections.Generic;
using UnityEngine;

namespace MonetizationTools
{
    /// <summary>
    /// The shop's catalogue as remote config data.
    /// </summary>
    [CreateAssetMenu(menuName = "Remotes/Shopping")]
    public class Shopping_Remote : RemoteConfigData<ShoppingItemsWrapper>
    {
        public ShoppingItemsWrapper items => data;

        /// <summary>
        /// A new list of the items of this type, in catalogue order.
        /// </summary>
        public List<ShoppingItem> itemsByType(string type)
        {
            return data.items.FindAll(x => x.type == type);
        }
    }
}
