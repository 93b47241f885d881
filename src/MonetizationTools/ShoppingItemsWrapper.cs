using System;
using System.Collections.Generic;

namespace MonetizationTools
{
    /// <summary>
    /// The shop's remote catalogue: its items in catalogue order and the store settings sent with
    /// them.
    /// </summary>
    [Serializable]
    public class ShoppingItemsWrapper
    {
        public List<ShoppingItem> items;
        public ShoppingRemoteData remoteData;

        public int Count => items.Count;

        public ShoppingItem this[int index] => items[index];

        /// <summary>
        /// The item with this id; null when there is none.
        /// </summary>
        public ShoppingItem this[string itemId] => items.Find(x => x.itemId == itemId);
    }

    [Serializable]
    public class ShoppingRemoteData
    {
        public bool isNative;
        public bool mixedShopping;
    }
}
