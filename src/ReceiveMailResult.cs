/*
 * After one mail is collected, updates gift points and AP, marks that mail as deleted in the local
 * mailbox and records the send mark for its sender. It then refreshes the mailbox and main UIs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ReceiveMailResult : Http.IProcessJsonResult
{
    public ReceiveMailResult()
    {
    }

    public void ProcessResult(JsonHelper jsonData)
    {
		object error = jsonData["error"];
		if(error == null)
		{
			GameManager gameManager = UnitySingleton<GameManager>.Instance;
            gameManager.UpdatePlayerData(new Dictionary<string, object>
            {
                {"GiftPoint", jsonData["GiftPoint"]},
                {"Ap", jsonData["Ap"]},
                {"ApFullTime", jsonData["fulltime"]},
            });

			string mailGuid = (string)jsonData["mailguid"];
            // sendmark is converted to DateTime through Convert.ChangeType, which accepts either a
            // DateTime or a parsable string.
            DateTime sendMark = (DateTime)Convert.ChangeType(jsonData["sendmark"], typeof(DateTime));
			MailData data;
			// A guid that is not in the local mailbox skips the mark-and-record step, but the UIs
			// are still refreshed.
			if(UnitySingleton<GameManager>.Instance.MailBox.TryGetValue(mailGuid, out data))
			{
                data.delete = true;
                // Adds or overwrites the sender's entry, keyed by sender_fbid.
                if (UnitySingleton<GameManager>.Instance.MailSendMark.ContainsKey(data.sender_fbid))
                    UnitySingleton<GameManager>.Instance.MailSendMark[data.sender_fbid] = sendMark;
                else
                    UnitySingleton<GameManager>.Instance.MailSendMark.Add(data.sender_fbid, sendMark);
			}
			UnitySingleton<UIManager>.Instance.ReflashUI(UIType.MailBox);
            UnitySingleton<UIManager>.Instance.ReflashUI(UIType.Main);
		}
        else
        {
            Debug.LogError(error);
        }
    }
}
