/*
 * Handles the server's check of an in-app purchase. On success it stores the new jewel total, and
 * if the bought store entry has a gift treasure, it shows a message naming the treasure and its
 * count. On error it logs the platform and error id and closes the shared message.
 */
using SpeedRunning.Schema.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

public class IapValidateResult : Http.IProcessJsonResult
{
    private const ushort IapGiftStringId = 5279;

    public IapValidateResult()
    {
    }

    public void ProcessResult(JsonHelper jsonData)
    {
        object error = jsonData["error"];
        if (error != null)
        {
            // Here the error is a dictionary holding platform and errorid, not a string as in most
            // other handlers.
            JsonHelper errorJson = new JsonHelper(error as Dictionary<string, object>);
            string platform = Convert.ToString(errorJson["platform"]);
            string errorid = Convert.ToString(errorJson["errorid"]);
            Debug.Log(string.Format("<color=cyan>{0}</color> platform got error <color=red>{1}</color>", platform, errorid));

            SharedMsgUI.Instance.Closed();
        }
        else
        {
            SharedMsgUI.Instance.ShowMsg(DataTableManager.GetString(StringIdConst.BuySuccessStringId), 2.0f);
            SharedMsgUI.Instance.Closed();
            GameManager gameManager = UnitySingleton<GameManager>.Instance;
            gameManager.UpdatePlayerData(new Dictionary<string, object>
            {
                {"Jewel", jsonData["jewel"]},
            });

            ushort storeId = Convert.ToUInt16(jsonData["id"]);

            StoreData storeData = DataTableManager.GetData(EnumDataTables.Store, storeId) as StoreData;
            // A GiftitemID of 0 skips the gift message, and so does a failed store or treasure
            // lookup.
            if (storeData != null && storeData.GiftitemID != 0)
            {
                var treasureData = DataTableManager.GetData(EnumDataTables.Treasure, storeData.GiftitemID) as TreasureData;
                if (treasureData != null)
                {
                    // This uses string id 5279, the same format that BuyResult fills with a label
                    // and an amount.
                    string msg = string.Format(DataTableManager.GetString(IapGiftStringId), DataTableManager.GetString(treasureData.TreasureNAME), storeData.GiftitemNumber);
                    SharedMsgUI.Instance.ShowMsg(msg, DataTableManager.GetString(StringIdConst.YesStringId), null);
                }
            }
        }
    }
}
