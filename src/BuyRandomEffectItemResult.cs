/*
 * Applies the result of buying a random effect item: when the response has no error, the new gold
 * coin total and the "newEffect" value are stored into player data as RandomEffectItems, and the
 * main UI is refreshed.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class BuyRandomEffectItemResult : Http.IProcessJsonResult
{
    public BuyRandomEffectItemResult()
    {
    }

    public void ProcessResult(JsonHelper jsonData)
    {
        object error = jsonData["error"];
        if (error == null)
        {
            GameManager gameManager = UnitySingleton<GameManager>.Instance;
            gameManager.UpdatePlayerData(new Dictionary<string, object>
            {
                {"GoldCoin", jsonData["GoldCoin"]},
                {"RandomEffectItems", jsonData["newEffect"]},
            });
            UnitySingleton<UIManager>.Instance.ReflashUI(UIType.Main);
        }
        else
            Debug.Log(error);
    }
}
