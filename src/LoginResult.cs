/*
 * Finishes login. An error with a known LoginError id shows a localized message whose callback
 * retries guest or Facebook login as fitting, and other errors are dropped. On success it prepares
 * resources, server time, the daily reward, mail and the store, and stores the user record and
 * tokens. It then starts the tutorial for a new user or loads the start screen.
 */
using Cynelor.Store;
using UnityEngine;
using SpeedRunning.Schema.Json;
using System;
using Assets.Scripts.Factory;
using MiniJSON;

public class LoginResult : Http.IProcessJsonResult
{
    public LoginResult()
    {
    }

    public void ProcessResult(JsonHelper jsonData)
    {
        object error = jsonData["error"];
        if (error != null)
        {
            // Unlike most handlers, this error is an object holding an "errid" number.
            JsonHelper errorJson = new JsonHelper(error);
            int errId = Convert.ToInt32(errorJson["errid"]);

            if (Enum.IsDefined(typeof(LoginResponseSchema.LoginError), errId))
            {
                // PreDefinedMsgs is indexed first by language and then by the login error id
                // itself.
                string msg = StringIdConst.PreDefinedMsgs[StringData.LanguageSettingIndex][errId];
                string btnText = "OK";
                EventDelegate.Callback callback = null;
                switch ((LoginResponseSchema.LoginError)errId)
                {
                    case LoginResponseSchema.LoginError.GuidInvalid:
                        // For an invalid guest id, the message callback clears both saved tokens
                        // and then starts a new guest login.
                        callback = () =>
                            {
                                PlayerPrefs.SetString("token-guest", string.Empty);
                                PlayerPrefs.SetString("token-access", string.Empty);
                                ServerRequest.Instance.GuestLogin();
                            };
                        break;
                    case LoginResponseSchema.LoginError.FbTokenInvalid:
                        callback = () =>
                            {
                                ServerRequest.Instance.FBLogin();
                            };
                        break;
                }
                SharedMsgUI.Instance.AddMsgToMainThread(msg, btnText, callback);
            }
            return;
        }

        ResourceCenter.InitialInstance(ResourceCenter.AssetbundleUrl);
        // The asset bundle update runs only when files come from asset bundles, but
        // FinishFileUpdate below is called either way.
        if (ResourceCenter.FileSource == GameFileSource.FromAssetbundle)
        {
            Debug.Log("ResourceCenter.InitialInstance " + ResourceCenter.AssetbundleUrl);
            ResourceCenter.StartUpdate();
        }

        UnitySingleton<GameManager>.Instance.FinishFileUpdate();
        object serverTime = jsonData["time"];
        if (serverTime != null)
        {
            DateTime serverDateTime = new DateTime();
            // Parsed apart from the device's culture. If parsing fails, the server time stays at
            // DateTime.MinValue and is still passed to InitServerLoginTime.
            DateTime.TryParse(serverTime as string, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out serverDateTime);
            UnitySingleton<GameManager>.Instance.InitServerLoginTime(serverDateTime);
        }

        object isDaily = jsonData["dailyreward"];
        if (isDaily != null)
        {
            // A present dailyreward must be a bool, or the cast throws.
            UnitySingleton<GameManager>.Instance.InitDailyReward((bool)isDaily);
        }

        //init mail box
        UnitySingleton<GameManager>.Instance.IniActivityMail();
        // The store is set up from the "pitem" field as read, even if that field is null.
        CynelorStore.Initialize(IapItemIdFactory.CreateIapProductAsset(jsonData["pitem"]));

        object user = jsonData["user"];
        if (user != null)
        {
            // The user record arrives as a JSON string and is parsed into its own JsonHelper.
            JsonHelper userData = new JsonHelper(Json.Deserialize(user as string));
            //facebook id is null means guest login
            string guid = (string)userData["Guid"];
            string fbId = (string)userData["FbId"];
            object access_token = userData["AccessToken"];

            // An empty FbId marks a guest account: its Guid is saved as token-guest, and the
            // record is merged only if Guid is present. A Facebook account merges the record and
            // also refreshes the player's rank.
            if (string.IsNullOrEmpty(fbId))
            {
                if (guid != null)
                {
                    PlayerPrefs.SetString("token-guest", guid);
                    UnitySingleton<GameManager>.Instance.UpdatePlayerData(userData.ContentDictionary);
                    Debug.Log("Guest login success!");
                }
            }
            else
            {
                Debug.Log(@"FB login success with id: " + fbId);
                UnitySingleton<GameManager>.Instance.UpdatePlayerData(userData.ContentDictionary);
                UnitySingleton<GameManager>.Instance.UpdateMyRank();
            }

            // The access token is saved for both kinds of account whenever the record holds one.
            if (access_token != null)
            {
                PlayerPrefs.SetString("token-access", access_token as string);
            }
        }

        object newUser = jsonData["newuser"];
        // A missing newuser counts as false, so the start screen loads.
        bool isNewUser = newUser != null ? (bool)newUser : false;
        if (isNewUser)
            UnitySingleton<TutorialManager>.Instance.StartTutorial();
        else
            UnitySingleton<GameManager>.Instance.ChangeToScene("StartScreen");
    }
}
