using System;
using System.Collections.Generic;
using System.Linq;
using SpeedRunning.Config;
using UnityEngine;

/// <summary>
/// Persistent owner of the one PlayerData, the clock, the next run's items and the pause state.
/// Mostly a face over PlayerData under the names the screens use.
/// </summary>
public class GameManager : UnitySingleton<GameManager>
{
    private readonly PlayerData playerData = new PlayerData();

    private DateTime clientLoginTime = DateTime.Now;
    private DateTime serverLoginTime = DateTime.Now;

    private bool[] itemUsing;

    private Action<bool> gameIsPauseWatchers;

    public LevelControl MainLevelControl { get; set; }

    public string StartLevelName
    {
        get { return GameSetting.StartLevelName; }
    }

    /// <summary>
    /// The scene the tutorial's first step loads.
    /// </summary>
    public string TutorialLevelName
    {
        get { return "level_guide_1_1"; }
    }

    public bool IsBindingAccountToFB { get; set; }

    public bool IsFileVersionChecked { get; private set; }

    public bool GotDailyReward { get; private set; }

    /// <summary>
    /// The Link table's first row: the notice, FAQ and fan page addresses.
    /// </summary>
    public LinkData LinkUrls { get; private set; }

    public bool gameIsPause { get; private set; }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        DataTableManager.Instance.LoadTable();
        InitLinkUrls();
    }

    #region Player data
    public void UpdatePlayerData(Dictionary<string, object> newData)
    {
        playerData.UpdateData(newData);
    }

    public object GetPlayerDataValue(string key)
    {
        return playerData.GetValue(key);
    }

    public void WatchingValue(string key, Action<object> callBack)
    {
        playerData.WatchingValue(key, callBack);
    }

    public void StopWatchingValue(string key, Action<object> callBack)
    {
        playerData.StopWatchingValue(key, callBack);
    }

    public Character CurrentCharacter
    {
        get { return playerData.CurrentSelectCharacter; }
    }

    public Character CurrentRelayCharacter
    {
        get { return playerData.CurrentRelayCharacter; }
    }

    public Skateboard CurrentSkateboard
    {
        get { return playerData.CurrentSelectSkateboard; }
    }

    public void SelectCharacter(ushort characterId)
    {
        playerData.SelectCharacter(characterId);
    }

    public void SelectSkateboard(ushort skateboardId)
    {
        playerData.SelectSkateboard(skateboardId);
    }

    public void SelectRelayCharacter(ushort characterId)
    {
        playerData.SelectRelayCharacter(characterId);
    }

    public Character GetCharacter(ushort characterId)
    {
        return playerData.GetCharacter(characterId);
    }

    public Skateboard GetSkateboard(ushort skateboardId)
    {
        return playerData.GetSkateboard(skateboardId);
    }

    public Treasure GetTreasure(ushort treasureId)
    {
        return playerData.GetTreasure(treasureId);
    }

    public bool HasTreasure(ushort treasureId)
    {
        return playerData.GetTreasure(treasureId) != null;
    }

    public Treasure GetCurrentEquipedTreasure(int slotIndex)
    {
        return playerData.GetEquipedTreasure(slotIndex);
    }

    /// <summary>
    /// The three slots; an empty slot is null.
    /// </summary>
    public Treasure[] GetCurrentEquipedTreasures()
    {
        return new Treasure[] { GetCurrentEquipedTreasure(0), GetCurrentEquipedTreasure(1), GetCurrentEquipedTreasure(2) };
    }

    public uint Money { get { return playerData.GoldCoin; } }
    public uint Jewel { get { return playerData.Jewel; } }
    public uint GiftPoint { get { return playerData.GiftPoint; } }
    public byte Level { get { return playerData.Level; } }
    public uint Exp { get { return playerData.Exp; } }
    public byte Ap { get { return playerData.Ap; } }
    public uint Score { get { return playerData.Score; } }
    public byte HpBonusLevel { get { return playerData.HpBonusLevel; } }
    public byte BallonBonusLevel { get { return playerData.BallonBonusLevel; } }
    public byte CoinBonusLevel { get { return playerData.CoinBonusLevel; } }
    public DateTime RankResetTime { get { return playerData.RankResetTime; } }
    public Dictionary<string, MailData> MailBox { get { return playerData.MailBox; } }
    public Dictionary<string, DateTime> MailSendMark { get { return playerData.MailSendMark; } }
    public List<string> InvitedFriends { get { return playerData.InvitedFriends; } }
    public string PlayerAccessToken { get { return playerData.PlayerAccessToken; } }
    public string PlayerGUID { get { return playerData.GUID; } }
    public string PlayerFBID { get { return playerData.FBID; } }
    public string PlayerQuickID { get { return playerData.QuickID; } }

    /// <summary>
    /// A mail not yet read that has neither been deleted nor expired.
    /// </summary>
    public bool HasNewMail
    {
        get { return playerData.MailBox.Values.Any(mail => mail.NewMail && !mail.IsDelete()); }
    }

    /// <summary>
    /// Whether the player meets a character's unlock condition (a threshold met at or above).
    /// </summary>
    public bool MeetsCondition(HumanConditionType condition, uint value)
    {
        switch (condition)
        {
            case HumanConditionType.Score: return playerData.Score >= value;
            case HumanConditionType.FriendNum: return playerData.FriendCount >= value;
            case HumanConditionType.Level: return playerData.Level >= value;
            case HumanConditionType.HpLv: return playerData.HpBonusLevel >= value;
            case HumanConditionType.BallonLv: return playerData.BallonBonusLevel >= value;
            case HumanConditionType.CoinLv: return playerData.CoinBonusLevel >= value;
            case HumanConditionType.CharacterNum: return playerData.CharacterCount >= value;
            case HumanConditionType.SkateboardNum: return playerData.SkateboardCount >= value;
            case HumanConditionType.TreasureNum: return playerData.TreasureCount >= value;
            case HumanConditionType.FullCharacterNum: return playerData.FullCharacterCount >= value;
            case HumanConditionType.FullSkateboardNum: return playerData.FullSkateboardCount >= value;
            case HumanConditionType.FullTreasureNum: return playerData.FullTreasureCount >= value;
            default: return true;
        }
    }

    public ushort GetItemAmount(int index)
    {
        return playerData.GetItemAmount(index);
    }

    public List<RankData> GetRankData()
    {
        return playerData.RankDataList;
    }

    public void InitRankData(Dictionary<string, object> friendScore)
    {
        playerData.InitRankData(friendScore);
    }

    public void UpdateMyRank()
    {
        playerData.UpdateMyRank();
    }

    public PlayerData.RankCompareStruct CheckPlayerRank(uint newScore)
    {
        return playerData.CheckPlayerRank(newScore);
    }
    #endregion

    #region Clock
    public void InitClientLoginTime(DateTime time)
    {
        clientLoginTime = time;
    }

    public void InitServerLoginTime(DateTime time)
    {
        serverLoginTime = time;
        clientLoginTime = DateTime.Now;
    }

    /// <summary>
    /// The server's login time plus the local time passed since.
    /// </summary>
    public DateTime ServerNowTime
    {
        get { return serverLoginTime + (DateTime.Now - clientLoginTime); }
    }

    public DateTime APRestoreTime
    {
        get { return playerData.APFullTime; }
    }

    public void SetAPRestoreTime(DateTime time)
    {
        playerData.APFullTime = time;
    }
    #endregion

    #region The next run's items
    private bool[] ItemUsing
    {
        get
        {
            if (itemUsing == null)
            {
                string saved = PlayerPrefs.GetString(PlayerData.Key_LOCALITEMUSING, string.Empty);
                itemUsing = new bool[GameConfig.ItemPrice.Length];
                for (int i = 0; i < itemUsing.Length && i < saved.Length; i++)
                {
                    itemUsing[i] = saved[i] == '1';
                }
            }
            return itemUsing;
        }
    }

    private void SaveItemUsing()
    {
        PlayerPrefs.SetString(PlayerData.Key_LOCALITEMUSING, new string(ItemUsing.Select(use => use ? '1' : '0').ToArray()));
    }

    /// <summary>
    /// The random effect item (index 5) is in use while it is owned.
    /// </summary>
    public bool GetItemUsing(int index)
    {
        if (index == 5)
        {
            return GetItemAmount(5) > 0;
        }
        return index >= 0 && index < ItemUsing.Length && ItemUsing[index];
    }

    /// <summary>
    /// Chooses or drops an item for the next run and returns its resulting state; an item the
    /// player neither owns nor can pay for besides the items already chosen is refused.
    /// </summary>
    public bool SetItemUsing(int index, bool use)
    {
        if (index < 0 || index >= ItemUsing.Length)
        {
            return GetItemUsing(index);
        }
        if (use && !ItemUsing[index] && GetItemAmount(index) == 0 && Money < GetTotalItemCost() + GameConfig.ItemPrice[index])
        {
            return false;
        }
        ItemUsing[index] = use;
        SaveItemUsing();
        return use;
    }

    /// <summary>
    /// The coins the chosen items cost; owned items are free.
    /// </summary>
    public uint GetTotalItemCost()
    {
        uint cost = 0;
        for (int i = 0; i < ItemUsing.Length; i++)
        {
            if (ItemUsing[i] && GetItemAmount(i) == 0)
            {
                cost += GameConfig.ItemPrice[i];
            }
        }
        return cost;
    }

    /// <summary>
    /// Items are spent when a run uses them, so the choice is checked again: a chosen item that is
    /// no longer owned and can no longer be paid for is dropped.
    /// </summary>
    public void CheckItemUsingSetting()
    {
        uint cost = 0;
        for (int i = 0; i < ItemUsing.Length; i++)
        {
            if (!ItemUsing[i] || GetItemAmount(i) > 0)
            {
                continue;
            }
            if (Money < cost + GameConfig.ItemPrice[i])
            {
                ItemUsing[i] = false;
            }
            else
            {
                cost += GameConfig.ItemPrice[i];
            }
        }
        SaveItemUsing();
    }
    #endregion

    #region Scenes and pause
    public void ChangeToScene(string sceneName)
    {
        UnitySingleton<SceneManager>.Instance.StartLoadingScene(sceneName);
    }

    public void PauseGame(bool pause)
    {
        gameIsPause = pause;
        Time.timeScale = pause ? 0f : 1f;
        if (gameIsPauseWatchers != null)
        {
            gameIsPauseWatchers(pause);
        }
    }

    public void WatchGameIsPause(Action<bool> callBack)
    {
        gameIsPauseWatchers -= callBack;
        gameIsPauseWatchers += callBack;
    }

    public void StopWatchGameIsPause(Action<bool> callBack)
    {
        gameIsPauseWatchers -= callBack;
    }
    #endregion

    #region Login bookkeeping
    public void FinishFileUpdate()
    {
        IsFileVersionChecked = true;
    }

    /// <summary>
    /// The server holds newer files than the client: update them, as LoginResult does.
    /// </summary>
    public void StartCheckUpdate(int fileVersion)
    {
        Debug.Log("File version " + fileVersion + " is required");
        IsFileVersionChecked = false;
        ResourceCenter.InitialInstance();
        if (ResourceCenter.FileSource == GameFileSource.FromAssetbundle)
        {
            ResourceCenter.StartUpdate();
        }
        else
        {
            FinishFileUpdate();
        }
    }

    public void InitDailyReward(bool gotReward)
    {
        GotDailyReward = gotReward;
    }

    /// <summary>
    /// A new login starts with no activity (news) mail.
    /// </summary>
    public void IniActivityMail()
    {
        playerData.NewsMail.Clear();
    }

    public void InitLinkUrls()
    {
        LinkUrls = DataTableManager.GetAllDataOfOneType(EnumDataTables.LinkUrl).OfType<LinkData>().FirstOrDefault();
    }
    #endregion
}
