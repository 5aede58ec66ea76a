/*
 * Reads the "friends" field, a JSON string, deserializes it into a dictionary and passes it to
 * InitRankData; error replies are logged and stop processing.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class FriendScoreResult : Http.IProcessJsonResult
{
    public FriendScoreResult()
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

        object topFriends = jsonData["friends"];
        if (topFriends != null)
        {
            // A JSON value that is not an object yields null here, and that null is passed on
            // unchanged.
            var dictFriend = Json.Deserialize(topFriends as string) as Dictionary<string, object>;
            UnitySingleton<GameManager>.Instance.InitRankData(dictFriend);
        }
    }
}
