using UnityEngine;

/// <summary>
/// Applies the player fields a reply returns (level-ups, treasures, the run's result); a risen
/// account level is shown.
/// </summary>
public class UpdatePlayerDataResult : Http.IProcessJsonResult
{
    public UpdatePlayerDataResult()
    {
    }

    public void ProcessResult(JsonHelper jsonData)
    {
        object error = jsonData["error"];
        if (error != null)
        {
            Debug.LogError(error);
            return;
        }
        var level = UnitySingleton<GameManager>.Instance.Level;
        UnitySingleton<GameManager>.Instance.UpdatePlayerData(jsonData.ContentDictionary);
        if (UnitySingleton<GameManager>.Instance.Level > level)
        {
            UnitySingleton<UIManager>.Instance.ShowUI(UIType.AccountLevelUp);
        }
    }
}
