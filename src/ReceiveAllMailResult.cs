/*
 * After all mail is collected, replaces gift points, AP, AP full time, the mailbox and the send
 * marks with the server's values. It then tells the player and refreshes the mailbox and main UIs;
 * errors are only logged.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class ReceiveAllMailResult : Http.IProcessJsonResult
{
    public ReceiveAllMailResult()
    {
    }

    public void ProcessResult(JsonHelper jsonData)
    {
		object error = jsonData["error"];
		if(error == null)
		{
			GameManager gameManager = UnitySingleton<GameManager>.Instance;
            // The response's fulltime feeds ApFullTime, and mailbox and sendmark arrive as JSON
            // strings that are deserialized first.
            gameManager.UpdatePlayerData(new Dictionary<string, object>
            {
                {"GiftPoint", jsonData["GiftPoint"]},
                {"Ap", jsonData["Ap"]},
                {"ApFullTime", jsonData["fulltime"]},
                {"MailBox", Json.Deserialize(jsonData["mailbox"] as string)},
                {"MailSendMark", Json.Deserialize(jsonData["sendmark"] as string)},
            });
			SharedMsgUI.Instance.ShowMsg(DataTableManager.GetString(StringIdConst.AllMailReceivedMessage), "OK", null);
			UnitySingleton<UIManager>.Instance.ReflashUI(UIType.MailBox);
            UnitySingleton<UIManager>.Instance.ReflashUI(UIType.Main);
		}
        else
        {
            Debug.LogError(error);
        }
    }
}
