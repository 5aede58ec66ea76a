using UnityEngine;
using System;
using System.Collections;
using Cynelor.Treenet;
using Cynelor.Treenet.Interface;
using System.Collections.Generic;

// 負責與Server通信
public class ServerRequest : UnitySingleton<ServerRequest>, IConnectionObserver
{
    // 過劇時靜置時間單位秒
    private float _idleTime = 0f;
    // 過多久靜置時間就重新連線（單位秒）
    public float MaxIdleTime = 30f;

    private Queue<INetCmd> _queue = new Queue<INetCmd>();
    private INetCmd _readyCmd;

    // 判斷是否還有訊息要送出
    private bool RemainMsg
    {
        get { return (_queue.Count > 0) || (_readyCmd != null); }
    }

    private bool m_IsEnteringLevel = false;

    /// <summary>
    /// 將Command傳送到網路上等待送出
    /// </summary>
    /// <param name="jsonDictionary">Command.</param>
    public void SendToServer(Dictionary<string, object> jsonDictionary)
    {
        string json = MiniJsonExtension.ToJson(jsonDictionary);

		_queue.Enqueue(new JSonCmd(json));        
        UnitySingleton<ReplyDispatcher>.Instance.Await((string)jsonDictionary["function"]);
    }

    private void CheckIdleTime()
    {
        if(_queue.Count == 0)
        {
            if(_idleTime < MaxIdleTime)
            {
                _idleTime += Time.deltaTime;
            }
            else
            {
                // 過一定時間沒收到回應就重新連線
                _idleTime = 0f;
                NeedRetry = true;
                TreenetService.Instance.DisConnect();
            }
        }
    }

    private void Start()
    {
        var config = new ClientConfig()
        {
			Address = TreenetService.Instance.Address,
			Port = TreenetService.Instance.Port,
			BufferSize = TreenetService.Instance.BufferSize
        };

		TreenetService.Instance.Setup(config);
		TreenetService.Instance.Register(this);
		NeedRetry = true;
		CanSendNext = true;
    }

    private void Update()
    {
        if (RemainMsg)
        {
            if (!IsConnected)
            {
                if (NeedRetry)
                {
                    NeedRetry = false;
                    TreenetService.Instance.Connect();

                    // Loading遮罩
                    SharedMsgUI.Instance.ShowLoading(true);
                }
            }
            else
            {
                if (CanSendNext)
                {
                    _readyCmd = _readyCmd ?? _queue.Dequeue();
                    TreenetService.Instance.Send(_readyCmd);
                    CanSendNext = false;
                    _idleTime = 0f;

                    // Loading遮罩
                    SharedMsgUI.Instance.ShowLoading(true);
                }
                else
                {
                    CheckIdleTime();
                }
            }
        }
        else
        {
            CheckIdleTime();
        }
    }

    // 用來重送未送出的Msg...
    private void CheckResend()
    {
        if(!CanSendNext || _readyCmd == null)
        {
            return;
        }

        TreenetService.Instance.Send(_readyCmd);
        CanSendNext = false;
    }

    /// <summary>
    /// 訪客登入
    /// </summary>
    public void GuestLogin()
    {
        // 標定登入時間
        GameManager.Instance.InitClientLoginTime(System.DateTime.Now);

        string tokenGuest = PlayerPrefs.GetString("token-guest");
        string tokenAccess = PlayerPrefs.GetString("token-access");

		if (GLOBALCONST.IsTestAccount)
		{
			tokenGuest = "<test-account-guid>";
		}

        int friendVersion = PlayerPrefs.GetInt("fver", 0);

		var tag = "login";
		var _data = new Dictionary<string, object>();
		_data.Add("guid", tokenGuest);
		_data.Add("access", tokenAccess);
		_data.Add("token", "");
		_data.Add("dtype", "google");
		_data.Add("dmodel", SystemInfo.deviceModel);
		_data.Add("dosver", SystemInfo.operatingSystem);
		_data.Add("language", "taiwan");
		_data.Add("aver", GLOBALCONST.APP_VERSION);
		_data.Add("fver", friendVersion);

		Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
		SendToServer(jsonData);
    }

    /// <summary>
    /// FB登入
    /// </summary>
    public void FBLogin()
    {
		// 標定登入時間
		GameManager.Instance.InitClientLoginTime(System.DateTime.Now);

        int friendVersion = PlayerPrefs.GetInt("fver", 0);
        string tokenGuest = string.Empty;
        string tokenAccess = PlayerPrefs.GetString("token-access");

        // FB換綁的情況
        if(GameManager.Instance.IsBindingAccountToFB)
        {
            tokenGuest = PlayerPrefs.GetString("token-guest");
        }

		var tag = "login";
		var _data = new Dictionary<string, object>();
		_data.Add("guid", tokenGuest);
		_data.Add("access", tokenAccess);
		_data.Add("token", "");
		_data.Add("dtype", "google");
		_data.Add("dmodel", SystemInfo.deviceModel);
		_data.Add("dosver", SystemInfo.operatingSystem);
		_data.Add("language", "taiwan");
		_data.Add("aver", GLOBALCONST.APP_VERSION);
		_data.Add("fver", friendVersion);

		Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
		SendToServer(jsonData);

        GameManager.Instance.IsBindingAccountToFB = false;
    }

    /// <summary>
    /// 關卡結束後更新玩家數據
    /// </summary>
    public void LevelCompleteUpdate(uint score, uint money, uint exp, bool useBoost, bool useRelay)
    {
        var tag = "updateplayerdata";
        var _data = new Dictionary<string, object>();
        _data.Add("type", "levelcompleteupdate");
        _data.Add("access", GameManager.Instance.PlayerAccessToken);
        _data.Add("score", score);             
        _data.Add("goldcoin", money);          
        _data.Add("exp", exp);                 

        // 道具記錄
        _data.Add("useboost", useBoost);            
        _data.Add("userelay", useRelay);            

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
        PlayerPrefs.SetInt(PlayingResultConst.HasCachedResult, 0);
    }

    /// <summary>
    /// 是否正在進入關卡（與Server FSM 有關的相關訊息）
    /// </summary>
    /// <value><c>true</c> if this instance is entering level; otherwise, <c>false</c>.</value>
    public bool IsEnteringLevel
    {
        get
        {
            return m_IsEnteringLevel;
        }
    }

    public void EnterLevel()
    {
        if (GameManager.Instance.APRestoreTime > GameManager.Instance.ServerNowTime)//checkAP
        {
            var apRestoreTimeLeft = GameManager.Instance.APRestoreTime - GameManager.Instance.ServerNowTime;
            int restoredAp = (int)((2400d - apRestoreTimeLeft.TotalSeconds) / 480d);
            if (restoredAp <= 0)
            {
                SharedMsgUI.Instance.ShowNotEnoughHeart();
                return;
            }
        }
        if ( (!m_IsEnteringLevel) || (SceneManager.Instance.CurrentLoadSceneState != SceneManager.LoadSceneState.Normal))
        {
            m_IsEnteringLevel = true;

            // 因為使用道具時才會扣除道具數量，
            // 所以在這邊先實際檢查上一次使用後的道具數量有沒有變化，
            // 並即時更新最新的道具使用紀錄
            GameManager.Instance.CheckItemUsingSetting();

            bool[] itemUsing = new bool[5];
            for (int i = 0; i < 5; ++i)
            {
                itemUsing[i] = GameManager.Instance.GetItemUsing(i);
            }

            var tag = "playgame";
            var _data = new Dictionary<string, object>();
            _data.Add("access", GameManager.Instance.PlayerAccessToken);
            _data.Add("useitems", itemUsing);
            _data.Add("usecharacter", GameManager.Instance.CurrentCharacter.ID);

            Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
            SendToServer(jsonData);            
        }
    }

    public void FinishEnterLevel()
    {
        m_IsEnteringLevel = false;
    }

    public void BuyCharacter(ushort characterId)
    {
        var tag = "buy";
        var _data = new Dictionary<string, object>();
        _data.Add("type", "character");
        _data.Add("access", GameManager.Instance.PlayerAccessToken);
        _data.Add("character", characterId);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }

    static public bool StrengthenAttributeLock = false;
    float StrengthenAttributeTimeOut;

    /// <summary>
    /// 加強屬性
    /// </summary>
    /// <param name="kind">0:HP 1:BALLOON 2:COIN</param>
    public void StrengthenAttribute(byte kind)
    {
        if (StrengthenAttributeLock && Time.realtimeSinceStartup < StrengthenAttributeTimeOut)
        {
            return;
        }

        if(kind > 2)
        {
            EditorLogError("StrengthenAttribute 參數錯誤");
            return;
        }

        uint needMoney = 0;
        int bonusLevel = 0;
        AbilityData ad = null;
        int id = 0;

        switch (kind)
        {
        case 0:
            bonusLevel = GameManager.Instance.HpBonusLevel;
            id = 1 + Math.Min(bonusLevel + 1, 30) - 1;	// 最大為30等
            break;

        case 1:
            bonusLevel = GameManager.Instance.BallonBonusLevel;
            id = 501 + Math.Min(bonusLevel + 1, 30) - 1;	// 最大為30等
            break;

        case 2:
            bonusLevel = GameManager.Instance.CoinBonusLevel;
            id = 1001 + Math.Min(bonusLevel + 1, 30) - 1;	// 最大為30等	
            break;
        }

        if(bonusLevel >= 30)
        {
            EditorLogError("StrengthenAttribute 等級達上限");
            return;
        }

        ad = DataTableManager.GetData(EnumDataTables.Ability, id) as AbilityData;
        if (ad.ID != 0) needMoney = ad.Goldcast;

        if (GameManager.Instance.Money < needMoney)//checkAP
        {
            if (SharedMsgUI.Instance)
            {
                SharedMsgUI.Instance.ShowNotEnoughCoin();
            }
            else
            {
                EditorLogError("Not Enough Coin");
            }
            return;
        }                          

        var tag = "strengthenattributes";
        var _data = new Dictionary<string, object>();
        _data.Add("access", GameManager.Instance.PlayerAccessToken);
        _data.Add("kind", kind);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);

        StrengthenAttributeLock = true;
        StrengthenAttributeTimeOut = Time.realtimeSinceStartup + 5;
        SendToServer(jsonData);     
    }

    public void BuyRandomEffectItem()
    {
        uint needCoin = 0;
        if (GameManager.Instance.GetItemAmount(5) > 0)
        {
            needCoin = 600;
        }
        else
        {
            needCoin = 1200;
        }
        if (GameManager.Instance.Money < needCoin)
        {
            if (SharedMsgUI.Instance)
            {
                SharedMsgUI.Instance.ShowNotEnoughCoin();
            }
            else
            {
                EditorLogError("Not Enough Coin");
            }
            return;
        }
           
        var tag = "buyrandomeffectitem";
        var _data = new Dictionary<string, object>();
        _data.Add("access", GameManager.Instance.PlayerAccessToken);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }

    /// <summary>
    /// 升級角色
    /// </summary>
    /// <param name="characterId">Character identifier.</param>
    public void LevelUpCharacter(ushort characterId)
    {
        var tag = "updateplayerdata";
        var _data = new Dictionary<string, object>();
        _data.Add("access", GameManager.Instance.PlayerAccessToken);
        _data.Add("type", "levelupchar");
        _data.Add("charid", characterId);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }

    /// <summary>
    /// 升級寵物
    /// </summary>
    /// <param name="skateboardId">Skateboard identifier.</param>
    public void LevelUpSkateboard(ushort skateboardId)
    {
        var tag = "updateplayerdata";
        var _data = new Dictionary<string, object>();
        _data.Add("type", "levelupskateboard");
        _data.Add("access", GameManager.Instance.PlayerAccessToken);
        _data.Add("skateid", skateboardId);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }

    /// <summary>
    /// 升級寶物
    /// </summary>
    /// <param name="treasureId">Treasure identifier.</param>
    public void LevelUpTreasure(ushort treasureId, ushort upgradeType)
    {
        var tag = "updateplayerdata";
        var _data = new Dictionary<string, object>();
        _data.Add("type", "leveluptreasure");
        _data.Add("access", GameManager.Instance.PlayerAccessToken);
        _data.Add("treasureid", treasureId);
        _data.Add("treasureupgradetype", upgradeType);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }

    private void EditorLogError(string text)
    {
#if UNITY_EDITOR
        Debug.LogError(text);
#endif
    }

    public void BuySkateboard(ushort groupId)
    {
        var tag = "buy";
        var _data = new Dictionary<string, object>();
        _data.Add("type", "skateboard");
        _data.Add("access", GameManager.Instance.PlayerAccessToken);
        _data.Add("group", groupId);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }

    public void BuyTreasure(ushort groupId)
    {
        var tag = "buy";
        var _data = new Dictionary<string, object>();
        _data.Add("type", "treasure");
        _data.Add("access", GameManager.Instance.PlayerAccessToken);
        _data.Add("group", groupId);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }

    public void BuyGift(ushort whichPackage)
    {
        var tag = "buy";
        var _data = new Dictionary<string, object>();
        _data.Add("type", "gift");
        _data.Add("access", GameManager.Instance.PlayerAccessToken);
        _data.Add("group", whichPackage);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }

    public void TreasureSlotUnlock(ushort unlockType, int whichSlot)
    {
        var tag = "treasureslotunlock";
        var _data = new Dictionary<string, object>();
        _data.Add("unlocktype", unlockType);
        _data.Add("access", GameManager.Instance.PlayerAccessToken);
        _data.Add("unlockslot", whichSlot);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }

    public void ExpandTreasureBox()
    {
        var tag = "updateplayerdata";
        var _data = new Dictionary<string, object>();
        _data.Add("type", "expandtreasurebox");
        _data.Add("access", GameManager.Instance.PlayerAccessToken);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }

    public void SellTreasure(ushort treasureId)
    {
        var tag = "updateplayerdata";
        var _data = new Dictionary<string, object>();
        _data.Add("type", "selltreasure");
        _data.Add("access", GameManager.Instance.PlayerAccessToken);
        _data.Add("treasureid", treasureId);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }

    /// <summary>
    /// 付款(google原生)
    /// </summary>
    public void BuyIap(string receipt, string signature)
    {
        var platform = "google";
        var tag = "iap";

        var _data = new Dictionary<string, object>();
        _data.Add("guid", GameManager.Instance.PlayerGUID);
        _data.Add("platform", platform);
        _data.Add("recepit", receipt);
        _data.Add("sign", signature);
        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }

    /// <summary>
    /// 查詢UPoint價格(U積點)
    /// </summary>
    public void UPointQueryPrice()
    {
        var tag = "upointqueryprice";
        var _data = new Dictionary<string, object>();
        _data.Add("access", GameManager.Instance.PlayerAccessToken);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }

    /// <summary>
    /// 付款(U積點)
    /// </summary>
    public void UPointBuyIap(string transactionid, string productId, string price)
    {
        var tag = "upointiapvalidate";

        var _data = new Dictionary<string, object>();
        _data.Add("access", GameManager.Instance.PlayerAccessToken);
        _data.Add("transactionid", transactionid);
        _data.Add("storeid", productId);
        _data.Add("amount", price);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }

    /// <summary>
    /// 取消交易(U積點)
    /// </summary>
    public void UPointCancelTransaction(string transactionid)
    {
        var tag = "upointcanceltransaction";

        var _data = new Dictionary<string, object>();
        _data.Add("access", GameManager.Instance.PlayerAccessToken);
        _data.Add("transactionid", transactionid);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }

    public void BuyCoin(ushort storeDataId)
    {
        var tag = "buy";
        var _data = new Dictionary<string, object>();
        _data.Add("access", GameManager.Instance.PlayerAccessToken);
        _data.Add("type", "coin");
        _data.Add("storeid", storeDataId);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }

    public void BuyHeart(ushort storeDataId)
    {
        var tag = "buy";
        var _data = new Dictionary<string, object>();
        _data.Add("access", GameManager.Instance.PlayerAccessToken);
        _data.Add("type", "ap");
        _data.Add("storeid", storeDataId);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }

    /// <summary>
    /// 邀請好友
    /// </summary>
    /// <param name="friend_fbid">好友的FB ID</param>
    public void InviteFriend(string friend_fbid)
    {
        var tag = "invitefriend";
        var _data = new Dictionary<string, object>();
        _data.Add("access", GameManager.Instance.PlayerAccessToken);
        _data.Add("friendfbid", friend_fbid);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }
    public void SendMail(string receiver_fbid)
    {
        var tag = "sendmail";
        var _data = new Dictionary<string, object>();
        _data.Add("access", GameManager.Instance.PlayerAccessToken);
        _data.Add("receiver", receiver_fbid);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }
    public void ReceiveMail(MailData md)
    {
        if (md == null) return;

        DateTime sendMark;
        if (GameManager.Instance.MailSendMark.TryGetValue(md.sender_fbid, out sendMark))
        {
            if (DateTime.UtcNow <= sendMark)
            {
                var tag = "receivemail";
                var _data = new Dictionary<string, object>();
                _data.Add("access", GameManager.Instance.PlayerAccessToken);
                _data.Add("senderfbid", md.sender_fbid);
                _data.Add("sendback", false);

                Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
                SendToServer(jsonData);
                return;
            }
        }

        cachedMailSenderFbid = md.sender_fbid;
        string time = string.Empty;
        SharedMsgUI.Instance.ShowMsg(string.Format(DataTableManager.GetString(StringIdConst.CheckSendMailMessage), time), "Yes", "No", ReceiveMailCheckedYes, ReceiveMailCheckedNo);
    }
    private string cachedMailSenderFbid;
    private void ReceiveMailCheckedYes()
    {
        ReceiveMail(cachedMailSenderFbid, true);
    }
    private void ReceiveMailCheckedNo()
    {
        ReceiveMail(cachedMailSenderFbid, false);
    }
    private void ReceiveMail(string sender_fbid, bool sendBack)
    {
        var tag = "receivemail";
        var _data = new Dictionary<string, object>();
        _data.Add("access", GameManager.Instance.PlayerAccessToken);
        _data.Add("senderfbid", sender_fbid);
        _data.Add("sendback", sendBack);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }
    public void ReceiveAllMail()
    {
        var tag = "receiveallmail";
        var _data = new Dictionary<string, object>();
        _data.Add("access", GameManager.Instance.PlayerAccessToken);

        Dictionary<string, object> jsonData = RequestFactory.CreateRequestDictionary(tag, _data);
        SendToServer(jsonData);
    }

    #region 斷線重連相關
    // 判斷有無連線
    public bool IsConnected { get; private set; }
    // 完成連線是否要是新嘗試送出訊息
    public bool NeedRetry { get; private set; }
    // 是否還能送出Server訊息
    public bool CanSendNext { get; private set; }

    public void GetConnectionEvent(IConnection connection, bool isConnected)
    {
        if(RemainMsg)
        {
            SharedMsgUI.Instance.ShowLoadingToMainThread(false);
        }

        IsConnected = isConnected;
        if(IsConnected)
        {
            NeedRetry = false;
            CanSendNext = true;
        }
        else
        {
            if(RemainMsg)
            {
                // 無法連線就顯示MsgUI提示我們資料遺失（原本資料會先儲存在佇列中）
                SharedMsgUI.Instance.AddMsgToMainThread("目前無法連線，請稍候再試", "確定", () =>
                {
                    _idleTime = 0f;
                    NeedRetry = true;
                });
            }
        }
    }

    public void GetResponse()
    {
        // 每次回應就歸0，表示仍有互動！故不用重啟
        _idleTime = 0f;
        _readyCmd = null;
        CanSendNext = true;

        // 關閉Loading開啟的遮罩
        SharedMsgUI.Instance.ShowLoadingToMainThread(false);
    }
    #endregion

    private void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus)
        {
        }
        else
        {
            if(!IsConnected)
            {
                _idleTime = 0f;
                Debug.Log("Retry == true");
                NeedRetry = true;
            }
        }

    }
}
