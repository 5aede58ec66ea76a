// Stand-in for the maker's store (billing) wrapper, Cynelor.Store: it knows the products it is given and answers every purchase as not paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cynelor.Store
{
    public class MarketItem
    {
        public string ProductId;
        /// <summary>The store's own price text; this stand-in has no price list, so it is empty.</summary>
        public string MarketPriceAndCurrency = "";
    }

    public static class StoreInfo
    {
        /// <summary>The store's items by their Store row id: the n-th product given to Initialize is row n.</summary>
        public static Dictionary<int, MarketItem> MarketItemsDict = new Dictionary<int, MarketItem>();
    }

    public static class StoreEvents
    {
        public static Action OnCynelorStoreInitialized = () => { };
        public static Action OnMarketItemsRefreshStarted = () => { };
        public static Action<string> OnMarketItemsRefreshFinished = _ => { };
        public static Action<string, string, string> OnMarketPurchase = (p, r, t) => { };
        public static Action<string> OnMarketPurchaseCancelled = _ => { };
        public static Action<string> OnUnexpectedErrorInStore = _ => { };
    }

    public static class CynelorStore
    {
        /// <summary>Takes the product list ({"productIds": [...]}, or empty) and reports the store ready.</summary>
        public static void Initialize(string productAsset)
        {
            StoreInfo.MarketItemsDict.Clear();
            var ids = string.IsNullOrEmpty(productAsset) ? null : (MiniJSON.Json.Deserialize(productAsset) as Dictionary<string, object>);
            if (ids != null && ids.TryGetValue("productIds", out object list) && list is List<object> products)
            {
                for (int i = 0; i < products.Count; i++)
                {
                    StoreInfo.MarketItemsDict[i + 1] = new MarketItem { ProductId = Convert.ToString(products[i]) };
                }
            }
            StoreEvents.OnCynelorStoreInitialized();
        }

        /// <summary>Asks the store for its items: the refresh starts and finishes at once.</summary>
        public static void RefreshMarketItems()
        {
            StoreEvents.OnMarketItemsRefreshStarted();
            StoreEvents.OnMarketItemsRefreshFinished("");
        }

        /// <summary>Starts a purchase; there is no billing service here, so it is never paid.</summary>
        public static void BuyMarketItem(string productId)
        {
            if (!StoreInfo.MarketItemsDict.Values.Any(item => item.ProductId == productId))
            {
                StoreEvents.OnUnexpectedErrorInStore("Unknown product: " + productId);
                return;
            }
            StoreEvents.OnMarketPurchaseCancelled(productId);
        }
    }
}
