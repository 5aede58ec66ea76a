/*
 * Overwrites the player's level, currencies, AP, gift points and AP full time with values from the
 * response, unless the response carries an error.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldenFingerResult : Http.IProcessJsonResult
{
    public GoldenFingerResult()
    {
    }

    public void ProcessResult(JsonHelper jsonData)
    {
        object error = jsonData["error"];
        if (error != null)
        {
            if (!string.IsNullOrEmpty(error as string))
            {
                Debug.LogError(error as string);
            }

            return;
        }

        // The response keys are lower case and are renamed to player-data keys here; for example,
        // "gp" becomes GiftPoint. Absent keys are passed as null.
        UnitySingleton<GameManager>.Instance.UpdatePlayerData(new Dictionary<string, object>
            {
                {"Level", jsonData["level"]},
                {"GoldCoin", jsonData["goldcoin"]},
                {"Jewel", jsonData["jewel"]},
                {"Ap", jsonData["ap"]},
                {"GiftPoint", jsonData["gp"]},
                {"ApFullTime", jsonData["apfulltime"]},
            });

		Debug.Log("設定成功");

    }
}
