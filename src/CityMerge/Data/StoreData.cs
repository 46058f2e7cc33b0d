/*
 * Shapes the store JSON for deserialization: a root list of items, each with an id, store and
 * in-app flags, an amount and its formatted text.
 */
using System.Collections.Generic;

namespace BrataRen.CityMerge.Data
{
    /// <summary>
    /// The currency store, read from "Data/shop_data".
    /// </summary>
    public class StoreData
    {
        public List<StoreItemData> root = new List<StoreItemData>();
    }

    public class StoreItemData
    {
        public string id;
        public bool includeInStore;
        public bool isIAP;
        public int amount;
        public string amountFormatted;
        public bool isPurchased;
    }
}
