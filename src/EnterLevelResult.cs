/*
 * Handles the reply to entering a level. Once the server's AP full time parses, it stores that
 * time and the new Ap, merges the whole response into player data, resets the start scene and
 * loads the level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EnterLevelResult : Http.IProcessJsonResult
{
    public EnterLevelResult()
    {
    }

    public void ProcessResult(JsonHelper jsonData)
    {
        // This is called before the error check, so FinishEnterLevel runs on error replies too.
        UnitySingleton<ServerRequest>.Instance.FinishEnterLevel();
        object error = jsonData["error"];
        if (error != null)
        {
            if (!string.IsNullOrEmpty(error as string))
            {
                Debug.LogError(error as string);
            }

            return;
        }

        object fullTime = jsonData["fulltime"];
        object ap = jsonData["Ap"];
        DateTime apFullTime;
        // A missing or unparsable fulltime silently skips everything below, including the scene
        // change.
        if (fullTime != null && DateTime.TryParse(fullTime as string, out apFullTime))
        {
            UnitySingleton<GameManager>.Instance.SetAPRestoreTime(apFullTime);
            if(ap != null)
                UnitySingleton<GameManager>.Instance.UpdatePlayerData(new Dictionary<string, object>
                {
                    {"Ap", ap},
                });
            // The chosen items are used up or paid for as the level is entered (GoldCoin, Items).
            UnitySingleton<GameManager>.Instance.UpdatePlayerData(jsonData.ContentDictionary);
            UnitySingleton<LevelManager>.Instance.ResetBeginScene();
            UnitySingleton<GameManager>.Instance.ChangeToScene(UnitySingleton<GameManager>.Instance.StartLevelName);
        }
    }
}
