/*
 * After a mail is sent, stores the new gift point total and records the server's send mark for the
 * receiver, then refreshes the main UI; errors are only logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class SendMailResult : Http.IProcessJsonResult
{
    public SendMailResult()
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
            });
			
			string receiver = (string)jsonData["receiver"];
            DateTime sendMark = (DateTime)Convert.ChangeType(jsonData["sendmark"], typeof(DateTime));
			// Overwrites an existing receiver entry or adds a new one, so repeated sends keep one
			// mark per receiver.
			if(UnitySingleton<GameManager>.Instance.MailSendMark.ContainsKey(receiver))
				UnitySingleton<GameManager>.Instance.MailSendMark[receiver] = sendMark;
			else
				UnitySingleton<GameManager>.Instance.MailSendMark.Add(receiver, sendMark);
            UnitySingleton<UIManager>.Instance.ReflashUI(UIType.Main);
		}
        else
        {
            Debug.LogError(error);
        }
    }
}
