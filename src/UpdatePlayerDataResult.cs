using UnityEngine;

/// <summary>
/// Applies the player fields a reply returns (level-ups, treasures, the run's result).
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
        UnitySingleton<GameManager>.Instance.UpdatePlayerData(jsonData.ContentDictionary);
    }
}
