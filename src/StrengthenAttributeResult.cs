/*
 * Applies an attribute upgrade. The response's kind picks which bonus level field to update,
 * together with the new gold coin total, and then the main UI refreshes and a success message
 * appears.
 */
using System.Collections.Generic;
using UnityEngine;


public class StrengthenAttributeResult : Http.IProcessJsonResult
{
    public StrengthenAttributeResult()
    {
    }

    public void ProcessResult(JsonHelper jsonData)
    {
        object error = jsonData["error"];
        // The lock is released before the error check, so it is cleared on every reply, including
        // an error or a bad kind.
        ServerRequest.StrengthenAttributeLock = false;
        if (error == null)
        {
            string levelName = string.Empty;
            byte kind = System.Convert.ToByte(jsonData["kind"]);
            // Kinds 0, 1 and 2 map to HpBonusLevel, BallonBonusLevel and CoinBonusLevel. Any other
            // value logs an error and returns without touching player data.
            switch (kind)
            {
                case 0:
                    levelName = "HpBonusLevel";
                    break;
                case 1:
                    levelName = "BallonBonusLevel";
                    break;
                case 2:
                    levelName = "CoinBonusLevel";
                    break;
                default:
                    Debug.LogError("Kind Error");
                    return;
            }

            GameManager gameManager = UnitySingleton<GameManager>.Instance;
            gameManager.UpdatePlayerData(new Dictionary<string, object>
            {
                {"GoldCoin", jsonData["GoldCoin"]},
                {levelName, jsonData["level"]},
            });
            UnitySingleton<UIManager>.Instance.ReflashUI(UIType.Main);
			SharedMsgUI.Instance.ShowMsg(DataTableManager.GetString(StringIdConst.LevelUpSuccess), 1, true);
        }
        else
        {
            Debug.Log(error);
        }
    }
}
