/*
 * Turns a server system notice into a localized message with an OK button whose callback depends
 * on the notice. An old app opens a fixed web address, old files start a file update, and an
 * expired token returns to login.
 */
using SpeedRunning.Schema.Json;
using System;
using UnityEngine;

public class SystemResult : Http.IProcessJsonResult
{
    public SystemResult()
    {
    }

    public void ProcessResult(JsonHelper jsonData)
    {
        int notificationId = Convert.ToInt32(jsonData["st"]);

        // Ids not defined in SysType are ignored.
        if (!Enum.IsDefined(typeof(SystemResponseSchema.SysType), notificationId))
            return;

        SystemResponseSchema.SysType notification = (SystemResponseSchema.SysType)notificationId;
        // The message index is notificationId + 1, so for example id 2 reads entry 3 of the
        // current language's row.
        string msg = StringIdConst.PreDefinedMsgs[StringData.LanguageSettingIndex][notificationId + 1];
        string btnText = "OK";
        EventDelegate.Callback callback = null;

        switch (notification)
        {
            case SystemResponseSchema.SysType.AppVerTooOld:
                callback = () =>
                    {
                        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
                    };
                break;
            case SystemResponseSchema.SysType.FileVerTooOld:
                Debug.Log("SystemResponseSchema.SysType.FileVerTooOld");
                callback = () =>
                    {
                        // fv is read when the callback runs, not when the reply arrives.
                        int ver = Convert.ToInt32(jsonData["fv"]);
                        UnitySingleton<GameManager>.Instance.StartCheckUpdate(ver);
                    };
                break;
            case SystemResponseSchema.SysType.TokenExpired:
                Debug.Log("SystemResponseSchema.SysType.TokenExpired");
                callback = () =>
                    {
                        // Clears only the access token, then loads LoginScreen unless it is
                        // already the current scene.
                        PlayerPrefs.DeleteKey("token-access");
                        if (UnitySingleton<SceneManager>.Instance.CurrentSceneName != "LoginScreen")
                            UnitySingleton<GameManager>.Instance.ChangeToScene("LoginScreen");
                    };
                break;
        }
        Debug.Log("SystemResult: " + msg);
        SharedMsgUI.Instance.AddMsgToMainThread(msg, btnText, callback);
    }
}
