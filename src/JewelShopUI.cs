/*
 * Connects the store's purchase events to the jewel shop screen. Awake subscribes handlers that
 * pass purchases to the server with their receipt and token, show store errors in a shared message
 * box, and close that box on cancel. Start gathers the tagged shop item views and then hides the
 * panel. Each finished market refresh fills those views in order with store table rows of type 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cynelor.Store;
using UnityEngine;

public class JewelShopUI : MonoBehaviour
{
    private List<ShopItemModel> _shopItemModels = new List<ShopItemModel>();

    static void onMarketPurchase(string productId, string receiptData, string purchaseToken)
    {
        UnitySingleton<ServerRequest>.Instance.BuyIap(receiptData, purchaseToken);
    }

    static void onUnexpectedErrorInStore(string message)
    {
        var btnText = DataTableManager.GetString(StringIdConst.YesStringId);
        SharedMsgUI.Instance.ShowMsg(message, btnText, null);
    }

    static void onMarketPurchaseCancelled(string productId)
    {
        SharedMsgUI.Instance.Closed();
    }

    static void onCynelorStoreInitialized()
    {
    }

    public void OnMarketItemsRefreshFinished(string s)
    {
        Refresh();
    }

    void Refresh()
    {
        var data = DataTableManager.GetAllDataOfOneType(EnumDataTables.Store);
        // Models and rows are paired by position; models beyond the row count keep whatever data
        // they held before.
        var dataRefined = data.Select(d => d as StoreData).Where(storeData => storeData.StoreType == 1).ToList();

        var index = 0;
        foreach (var shopItemModel in _shopItemModels)
        {
            if (index < dataRefined.Count)
            {
                shopItemModel.SetStoreData(dataRefined[index]);
            }
            index++;
        }
    }

    void FindAllShopItemModels()
    {
        _shopItemModels.Clear();
        // Tags are visited in TagConst order and missing tags are skipped, so a gap shifts every
        // later model one row earlier.
        foreach (var shopItem in TagConst.JewelShopItems)
        {
            var resultObj = (GameObject)GameObject.FindGameObjectWithTag(shopItem);
            if (resultObj != null)
            {
                var model = resultObj.GetComponentInParent<ShopItemModel>();
                if (model != null) _shopItemModels.Add(model);
            }
        }
    }

    void Awake()
    {
        StoreEvents.OnMarketPurchase += onMarketPurchase;
        StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
        StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
        StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
        StoreEvents.OnCynelorStoreInitialized += onCynelorStoreInitialized;
    }

    void Start()
    {
        FindAllShopItemModels();
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDisable()
    {
        SharedMsgUI.Instance.ShowLoading(false);
        // Plain assignment drops every subscriber, so this handler is added back right after to
        // keep refreshes reaching the shop.
        StoreEvents.OnMarketItemsRefreshStarted = () => { };
        StoreEvents.OnMarketItemsRefreshFinished = _ => { };
        StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
    }
}
