/*
 * Holds one player's profile in a private struct and applies updates from string-keyed
 * dictionaries. Each value is converted into the matching typed field, and then any callback
 * registered for that key is called. The chosen main character, relay character, skateboard and
 * equipped treasures are kept apart from those fields: they are cached lazily from PlayerPrefs and
 * written back there on each change. When the owned character or skateboard list is replaced, the
 * cached choices are looked up again by ID so they point at the new objects. A friend leaderboard
 * is built, sorted by score and renumbered by the rank methods, and the callback table is created
 * in the constructor so SetDataValue can notify from its first call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Type = System.Type;

public class PlayerData
{
    /// <summary>
    /// Value-type holder. Every write goes through this field itself (as in m_data.Jewel = ...),
    /// which changes it in place; copying it to a local first and writing there would leave the
    /// stored data untouched.
    /// </summary>
    private PlayerDataHolder m_data;

    /// <summary>
    /// Keys in this group, through KEY_TREASURE3, name PlayerPrefs entries or change notifications
    /// for local choices. SetDataValue has no case for any of them, so passing one there only
    /// triggers its callback.
    /// </summary>
    public const string KEY_CURRENTCHARACTER = "character";
    public const string KEY_RELAYCHARACTER = "relaycharacter";
    public const string KEY_CURRENTSKATEBOARD = "skateboard";
    public const string Key_LOCALITEMUSING = "itemusing";
    public const string KEY_TREASURE1 = "treasure1";
    public const string KEY_TREASURE2 = "treasure2";
    public const string KEY_TREASURE3 = "treasure3";

    /// <summary>
    /// Most keys from here on have a case in SetDataValue; KEY_DAILYREWARDTIME, KEY_ACTIVITYMAIL
    /// and KEY_LOGINTIME do not, so they only reach callbacks. GetValue answers a smaller subset
    /// and returns null for the rest, such as the mail, invite and treasure-slot keys.
    /// </summary>
    public const string KEY_ISTEST = "IsTest";
    public const string KEY_GUID = "Guid";
    public const string KEY_FBID = "FbId";
    public const string KEY_ACCESSTOKEN = "AccessToken";
    public const string KEY_JEWEL = "Jewel";
    public const string KEY_COIN = "GoldCoin";
    public const string KEY_AP = "Ap";
    public const string KEY_AP_RECOVER_TIME = "ApFullTime";
    public const string KEY_EXP = "Exp";
    public const string KEY_LV = "Level";
    public const string KEY_SCORE = "Score";
    public const string KEY_HPBONUSLEVEL = "HpBonusLevel";
    public const string KEY_BALOONBONUSLEVEL = "BallonBonusLevel";
    public const string KEY_COINBONUSLEVEL = "CoinBonusLevel";

    /// <summary>
    /// KEY_CHARACTER, KEY_SKATEBOARD, KEY_ITEM and KEY_TREASURE carry a List&lt;object&gt; of
    /// dictionaries with "Id" and "Level" entries, parsed by GetIdLevelDatas. KEY_RANDOMEFFECTITEM
    /// carries a single number that is stored in item slot 5.
    /// </summary>
    public const string KEY_CHARACTER = "Characters";
    public const string KEY_SKATEBOARD = "SkateBoards";
    public const string KEY_ITEM = "Items";
    public const string KEY_RANDOMEFFECTITEM = "RandomEffectItems";
    public const string KEY_TREASURE = "Treasures";
    public const string KEY_DAILYREWARDTIME = "DailyRewardTime";
    public const string KEY_INVITEDFRIENDS = "InvitedFriends";
    public const string KEY_INVITEREWARD = "InviteReward";

    public const string KEY_RANKRESTTIME = "RankRestTime";

    public const string KEY_GIFTPOINT = "GiftPoint";
    public const string KEY_MAILBOX = "MailBox";
    public const string KEY_MAILSENDMARK = "MailSendMark";

    public const string KEY_ACTIVITYMAIL = "activitymail";
    public const string KEY_LOGINTIME = "logintime";

    public const string KEY_TREASUREBOX_CAPACITY = "TreasureBoxCapacity";
    public const string KEY_TREASUREUSE_SLOT1 = "TreasureUseSlot1";
    public const string KEY_TREASUREUSE_SLOT2 = "TreasureUseSlot2";
    public const string KEY_TREASUREUSE_SLOT3 = "TreasureUseSlot3";

    public const string KEY_LASTUSECHARACTER = "LastPlayCharacter";
    public const string KEY_QUICKID = "QuickId";

    /// <summary>
    /// Starts with empty owned lists, so lookups such as GetCharacter return null instead of
    /// failing before any list arrives, and with local default currencies, level and timers. Items
    /// and InvitedFriends stay null until their keys are set.
    /// </summary>
    public PlayerData()
    {
        m_data = new PlayerDataHolder();
        m_data.Characters = new List<Character>();
        m_data.SkateBoards = new List<Skateboard>();
        m_data.Treasures = new List<Treasure>();
        valueChangeCallBack = new Dictionary<string, Action<object>>();

        m_data.Exp = 2000;
        m_data.Level = 2;

        m_data.Jewel = 50;
        m_data.GoldCoin = 1000;
        m_data.Ap = 4;

        // The rank reset is placed four days ahead and the AP refill three minutes ahead of the
        // local clock, until KEY_RANKRESTTIME or KEY_AP_RECOVER_TIME overwrite them.
        m_data.RankResetTime = DateTime.Now + new TimeSpan(4, 0, 0, 0);

        m_data.ApFullTime = DateTime.Now + new TimeSpan(0, 3, 0);

        m_data.MailBox = new Dictionary<string, MailData>();
        m_data.MailSendMark = new Dictionary<string, DateTime>();

        IniTestRankData();
    }

    #region Fields

    /// <summary>
    /// 用户唯一标识
    /// </summary>
    public string GUID { get { return m_data.Guid; } }
    /// <summary>
    /// Fackbook唯一标识
    /// </summary>
    public string FBID { get { return m_data.FbId; } }

    /// <summary>
    /// 快速登录标识
    /// </summary>
    public string QuickID { get { return m_data.QuickId; } }

    /// <summary>
    /// 访问Web间交换Token
    /// </summary>
    public string PlayerAccessToken { get { return m_data.PlayerAccessToken; } }
    /// <summary>
    /// 钻石代币
    /// </summary>
    public uint Jewel { get { return m_data.Jewel; } }
    /// <summary>
    /// 金币代币
    /// </summary>
    public uint GoldCoin { get { return m_data.GoldCoin; } }

    public uint GiftPoint { get { return m_data.GiftPoint; } }

    /// <summary>
    /// AP值
    /// </summary>
    public byte Ap { get { return m_data.Ap; } }

    public DateTime RankResetTime { get { return m_data.RankResetTime; } }
    /// <summary>
    /// 经验值
    /// </summary>
    public uint Exp { get { return m_data.Exp; } }

    /// <summary>
    /// 等级
    /// </summary>
    public byte Level { get { return m_data.Level; } }

    /// <summary>
    /// 得分
    /// </summary>
    public uint Score { get { return m_data.Score; } }

    public byte HpBonusLevel { get { return m_data.HpBonusLevel; } }

    public byte BallonBonusLevel { get { return m_data.BallonBonusLevel; } }

    public byte CoinBonusLevel { get { return m_data.CoinBonusLevel; } }

    /// <summary>
    /// 领取邀请奖励的标志被(根据邀请人数而定)
    /// </summary>
    public byte InviteReward { get { return m_data.InviteReward; } }

    /// <summary>
    /// Unlike the other fields, this one can be written directly. A write here goes straight to the
    /// holder without calling SendValueChange, so KEY_AP_RECOVER_TIME watchers are not told.
    /// </summary>
    public DateTime APFullTime
    {
        get { return m_data.ApFullTime; }
        set { m_data.ApFullTime = value; }
    }

    /// <summary>
    /// app好友
    /// </summary>
    public List<string> InvitedFriends { get { return m_data.InvitedFriends; } }

    /// <summary>
    /// Returns the live dictionary. KEY_MAILBOX updates clear and refill this same object, so a
    /// reference a caller keeps sees the new mail.
    /// </summary>
    public Dictionary<string, MailData> MailBox { get { return m_data.MailBox; } }

    /// <summary>
    /// KEY_MAILSENDMARK replaces this dictionary with a new one, so a reference taken earlier keeps
    /// the old marks.
    /// </summary>
    public Dictionary<string, DateTime> MailSendMark { get { return m_data.MailSendMark; } }

    public byte TreasureBoxCapacity { get { return m_data.TreasureBoxCapacity; } }

    public byte TreasureUseSlot1 { get { return m_data.TreasureUseSlot1; } }

    public byte TreasureUseSlot2 { get { return m_data.TreasureUseSlot2; } }

    public byte TreasureUseSlot3 { get { return m_data.TreasureUseSlot3; } }

    public ushort LastUseCharacter { get { return m_data.LastUseCharacter; } }

    #region SelectCharacter
    /// <summary>
    /// Cache for the main character; null means not loaded yet, and the getter then fills it from
    /// PlayerPrefs.
    /// </summary>
    private Character _currentSelectCharacter;
    public Character CurrentSelectCharacter
    {
        get
        {
            if (_currentSelectCharacter == null)
            {
                // TryParse leaves characterID at 0 when the stored text is not a number. If that
                // ID, or a stored ID such as 7 the player does not own, finds nothing, character 1
                // is used. If 1 is not owned either, the cache stays null and the lookup is
                // retried on the next read.
                string ID = PlayerPrefs.GetString(KEY_CURRENTCHARACTER, "1");
                ushort characterID;
                ushort.TryParse(ID, out characterID);
                _currentSelectCharacter = GetCharacter(characterID) ?? GetCharacter(1);
            }
            return _currentSelectCharacter;
        }
        private set
        {
            _currentSelectCharacter = value;
            if (_currentSelectCharacter != null)
            {
                // Reference comparison: the main and relay must differ, so if the new main is the
                // current relay object, another owned character becomes the relay. The field
                // already holds the new main, so ResetRelayCharacter skips it. Reading
                // CurrentRelayCharacter here may itself load the relay from PlayerPrefs first.
                if (_currentSelectCharacter == CurrentRelayCharacter)
                {
                    ResetRelayCharacter();
                }
                PlayerPrefs.SetString(KEY_CURRENTCHARACTER, _currentSelectCharacter.ID.ToString());
            }

            // Sent through the getter, so when value is null, listeners receive whatever the
            // getter reloads from the stored ID (or null if that fails) rather than null.
            SendValueChange(KEY_CURRENTCHARACTER, CurrentSelectCharacter);
        }
    }

    /// <summary>
    /// Ignores IDs the player does not own. After the setter has stored and announced the
    /// Character, SetDataValue falls to its default case for KEY_CURRENTCHARACTER, so watchers of
    /// that key get a second call carrying the ushort ID.
    /// </summary>
    public void SelectCharacter(ushort characterId)
    {
        Character selectedCharacter = GetCharacter(characterId);
        if (selectedCharacter == null)
        {
            return;
        }
        CurrentSelectCharacter = selectedCharacter;
        SetDataValue(KEY_CURRENTCHARACTER, characterId);
    }
    #endregion
    #region SelectSkateboard
    /// <summary>
    /// Same lazy cache as the main character. It is persisted under the KEY_SKATEBOARD PlayerPrefs
    /// entry but announced under KEY_CURRENTSKATEBOARD.
    /// </summary>
    private Skateboard _currentSelectSkateboard;
    public Skateboard CurrentSelectSkateboard
    {
        get
        {
            if (_currentSelectSkateboard == null)
            {
                string ID = PlayerPrefs.GetString(KEY_SKATEBOARD, "1");
                ushort skateboardID;
                ushort.TryParse(ID, out skateboardID);
                // An unparsable or unowned stored ID falls back to skateboard 1. If that is not
                // owned either, the cache stays null and is retried on the next read.
                _currentSelectSkateboard = GetSkateboard(skateboardID) ?? GetSkateboard(1);
            }
            return _currentSelectSkateboard;
        }
        private set
        {
            _currentSelectSkateboard = value;
            if (_currentSelectSkateboard != null)
            {
                PlayerPrefs.SetString(KEY_SKATEBOARD, _currentSelectSkateboard.ID.ToString());
            }

            SendValueChange(KEY_CURRENTSKATEBOARD, CurrentSelectSkateboard);
        }
    }

    /// <summary>
    /// Ignores unowned IDs. Watchers of KEY_CURRENTSKATEBOARD are called twice: first with the
    /// Skateboard from the setter, then with the ushort ID from SetDataValue's default case.
    /// </summary>
    public void SelectSkateboard(ushort skateboardId)
    {
        Skateboard selectedSkateboard = GetSkateboard(skateboardId);
        if (selectedSkateboard == null)
        {
            return;
        }
        CurrentSelectSkateboard = selectedSkateboard;
        SetDataValue(KEY_CURRENTSKATEBOARD, skateboardId);
    }
    #endregion

    #region SelectRelayCharacter
    /// <summary>
    /// Cache for the relay character, loaded lazily like the main one.
    /// </summary>
    private Character _currentRelayCharacter;
    public Character CurrentRelayCharacter
    {
        get
        {
            if (_currentRelayCharacter == null)
            {
                // Defaults to ID 2 when nothing is stored. An unowned stored ID hands the choice
                // to ResetRelayCharacter, which can only pick one once the main character field is
                // loaded, so this getter may return null.
                string ID = PlayerPrefs.GetString(KEY_RELAYCHARACTER, "2");
                ushort characterID;
                ushort.TryParse(ID, out characterID);
                _currentRelayCharacter = GetCharacter(characterID);
                if (_currentRelayCharacter == null)
                {
                    ResetRelayCharacter();
                }
            }
            return _currentRelayCharacter;
        }
        private set
        {
            _currentRelayCharacter = value;
            if (_currentRelayCharacter != null)
            {
                PlayerPrefs.SetString(KEY_RELAYCHARACTER, _currentRelayCharacter.ID.ToString());
            }

            // Relay changes are published under KEY_RELAYCHARACTER, apart from the main choice.
            SendValueChange(KEY_RELAYCHARACTER, CurrentRelayCharacter);
        }
    }

    /// <summary>
    /// Rejects the main character's own ID and does nothing while no main is available. An unowned
    /// ID sets the cache to null without touching PlayerPrefs, so the setter's notification and
    /// later reads reload the previously stored relay.
    /// </summary>
    public void SelectRelayCharacter(ushort characterId)
    {
        if (CurrentSelectCharacter == null ||
            CurrentSelectCharacter.ID == characterId)
        {
            return;
        }

        CurrentRelayCharacter = GetCharacter(characterId);
    }


    /// <summary>
    /// Picks the last owned character whose ID differs from the main one, walking the list
    /// backward. With owned IDs 1, 2, 3, main 3 gives relay 2 and main 1 gives relay 3. With only
    /// one owned character, or while the main field is still null, the relay is left as it is. It
    /// reads the field rather than the property so it never triggers the main character's lazy
    /// load.
    /// </summary>
    private void ResetRelayCharacter()
    {
        if (_currentSelectCharacter != null)
        {
            for (int i = m_data.Characters.Count - 1; i >= 0; i--)
            {
                if (m_data.Characters[i].ID != _currentSelectCharacter.ID)
                {
                    CurrentRelayCharacter = m_data.Characters[i];
                    break;
                }
            }
        }
    }
    #endregion

    #region Equip Preferences
    /// <summary>
    /// Slots 0 to 2 map to KEY_TREASURE1 to KEY_TREASURE3, and any other slot index returns null.
    /// An unset slot reads 0, which returns null unless a treasure with ID 0 is owned; a stored ID
    /// that is no longer owned also returns null.
    /// </summary>
    public Treasure GetEquipedTreasure(int slotIndex)
    {
        switch (slotIndex)
        {
            case 0:
                return GetTreasure((ushort)PlayerPrefs.GetInt(KEY_TREASURE1, 0));
            case 1:
                return GetTreasure((ushort)PlayerPrefs.GetInt(KEY_TREASURE2, 0));
            case 2:
                return GetTreasure((ushort)PlayerPrefs.GetInt(KEY_TREASURE3, 0));
            default:
                return null;
        }
    }

    /// <summary>
    /// Stores only treasures currently owned. An unowned ID or a slot outside 0 to 2 is ignored
    /// without notice, and no callback fires in either case.
    /// </summary>
    public void SetEquipedTreasure(int slotIndex, ushort treasureID)
    {
        if (GetTreasure(treasureID) != null)
        {
            switch (slotIndex)
            {
                case 0:
                    PlayerPrefs.SetInt(KEY_TREASURE1, treasureID);
                    break;
                case 1:
                    PlayerPrefs.SetInt(KEY_TREASURE2, treasureID);
                    break;
                case 2:
                    PlayerPrefs.SetInt(KEY_TREASURE3, treasureID);
                    break;
            }
        }
    }
    #endregion


    #endregion

    #region Public Methods

    /// <summary>
    /// Turns a List&lt;object&gt; of dictionaries into Id/Level pairs. It returns null for null
    /// input, a non-list value or an empty list. Entries that are not dictionaries are skipped, so
    /// a list holding none yields an empty, non-null list. For [{Id: 3, Level: 5}] the result is
    /// one entry with Id 3 and Level 5. A missing "Id" or "Level" key throws, and Convert.ToByte
    /// throws for values outside 0 to 255.
    /// </summary>
    public static List<IdLevelData> GetIdLevelDatas(object idLevelDataObjects)
    {

        if (idLevelDataObjects == null) { return null; }
        List<IdLevelData> datas = null;
        var objects = idLevelDataObjects as List<object>;
        if (objects != null && objects.Count > 0)
        {
            datas = new List<IdLevelData>(objects.Count);
            for (int i = 0; i < objects.Count; i++)
            {
                var dic = objects[i] as Dictionary<string, object>;
                if (dic != null)
                {
                    datas.Add(new IdLevelData()
                    {
                        Id = Convert.ToByte(dic["Id"]),
                        Level = Convert.ToByte(dic[KEY_LV])
                    });
                }
            }
        }
        return datas;
    }

    /// <summary>
    /// Applies entries in the dictionary's enumeration order, each with its own callback. The order
    /// matters for KEY_RANDOMEFFECTITEM, which is dropped unless a KEY_ITEM update has already
    /// built the item table.
    /// </summary>
    public void UpdateData(Dictionary<string, object> newData)
    {
        foreach (var item in newData)
        {
            SetDataValue(item.Key, item.Value);
        }
    }


    /// <summary>
    /// Converts value to the field's type, then notifies watchers of key with the original value,
    /// not the converted one. Casts such as (bool) and (string) throw if the value has another
    /// type, and Convert throws on out-of-range numbers; either way no callback is sent.
    /// </summary>
    public void SetDataValue(string key, object value)
    {
        switch (key)
        {
            case KEY_ISTEST:
                {
                    m_data.IsTest = (bool)value;
                }
                break;
            case KEY_GUID:
                {
                    m_data.Guid = (string)value;
                }
                break;
            case KEY_FBID:
                {
                    m_data.FbId = (string)value;
                }
                break;
            case KEY_ACCESSTOKEN:
                {
                    m_data.PlayerAccessToken = (string)value;
                }
                break;
            case KEY_QUICKID:
                {
                    m_data.QuickId = (string)value;
                }
                break;
            case KEY_JEWEL:
                {
                    m_data.Jewel = Convert.ToUInt32(value);
                }
                break;
            case KEY_COIN:
                {
                    m_data.GoldCoin = Convert.ToUInt32(value);
                }
                break;
            case KEY_GIFTPOINT:
                {
                    m_data.GiftPoint = Convert.ToUInt32(value);
                }
                break;
            case KEY_AP:
                {
                    m_data.Ap = Convert.ToByte(value);
                }
                break;
            case KEY_AP_RECOVER_TIME:
                {
                    // TryParse writes DateTime.MinValue into the field when value is not a string
                    // or cannot be parsed, so a bad value clears the recovery time instead of
                    // keeping the old one.
                    DateTime.TryParse(value as string, out m_data.ApFullTime);
                }
                break;
            case KEY_EXP:
                {
                    m_data.Exp = Convert.ToUInt32(value);
                }
                break;
            case KEY_LV:
                {
                    m_data.Level = Convert.ToByte(value);
                }
                break;
            case KEY_SCORE:
                {
                    m_data.Score = Convert.ToUInt32(value);
                }
                break;
            case KEY_HPBONUSLEVEL:
                {
                    m_data.HpBonusLevel = Convert.ToByte(value);
                }
                break;
            case KEY_BALOONBONUSLEVEL:
                {
                    m_data.BallonBonusLevel = Convert.ToByte(value);
                }
                break;
            case KEY_COINBONUSLEVEL:
                {
                    m_data.CoinBonusLevel = Convert.ToByte(value);
                }
                break;
            case KEY_INVITEREWARD:
                {
                    m_data.InviteReward = Convert.ToByte(value);
                }
                break;
            case KEY_CHARACTER:
                {
                    // An empty or missing list leaves the owned characters unchanged. A non-empty
                    // one replaces them with new Character objects.
                    List<IdLevelData> idList = GetIdLevelDatas(value);
                    if (idList != null)
                    {
                        m_data.Characters = new List<Character>(idList.Count);
                        foreach (var item in idList)
                        {
                            m_data.Characters.Add(new Character(item.Id, item.Level));
                        }
                    }
                    // The cached choices still point at the old objects, so each is looked up
                    // again by ID to bind to the new instance. If the main ID is no longer owned,
                    // SelectCharacter returns early and the old object stays cached. A relay
                    // sharing the main's ID is moved to another character.
                    if (CurrentSelectCharacter != null)
                    {
                        SelectCharacter(CurrentSelectCharacter.ID);
                    }
                    if (CurrentRelayCharacter != null)
                    {
                        if (CurrentSelectCharacter.ID != CurrentRelayCharacter.ID)
                        {
                            SelectRelayCharacter(CurrentRelayCharacter.ID);
                        }
                        else
                        {
                            ResetRelayCharacter();
                        }
                    }
                }
                break;
            case KEY_SKATEBOARD:
                {
                    // An empty or missing list keeps the old skateboards. The current choice is
                    // then rebound by ID to the new object, as for characters.
                    List<IdLevelData> idList = GetIdLevelDatas(value);
                    if (idList != null)
                    {
                        m_data.SkateBoards = new List<Skateboard>(idList.Count);
                        foreach (var item in idList)
                        {
                            m_data.SkateBoards.Add(new Skateboard(item.Id, item.Level));
                        }
                    }
                    if (CurrentSelectSkateboard != null)
                    {
                        SelectSkateboard(CurrentSelectSkateboard.ID);
                    }
                }
                break;
            case KEY_ITEM:
                {
                    List<IdLevelData> idList = GetIdLevelDatas(value);
                    if (idList != null)
                    {
                        // The item table is sized 6 once and later updates patch it by index; an
                        // Id past the table is skipped.
                        if (m_data.Items == null)
                        {
                            m_data.Items = new List<byte>(6);
                            m_data.Items.AddRange(new byte[6]);
                        }
                        for (int i = 0; i < idList.Count; i++)
                        {
                            // Example: a first update of [{Id: 2, Level: 4}] gives [0, 0, 4, 0, 0,
                            // 0]. Entries not named in an update keep their previous counts.
                            if (idList[i].Id >= 0 && idList[i].Id < m_data.Items.Count)
                            {
                                m_data.Items[idList[i].Id] = idList[i].Level;
                            }
                        }
                    }
                }
                break;
            case KEY_RANDOMEFFECTITEM:
                {
                    // Slot 5 of the item table holds the random-effect item count. The value is
                    // ignored if the table has not been built yet.
                    if (m_data.Items != null && m_data.Items.Count >= 6)
                    {
                        m_data.Items[5] = System.Convert.ToByte(value);
                    }
                }
                break;
            case KEY_TREASURE:
                {
                    // Unlike characters, an empty list here clears the owned treasures, because
                    // the fallback turns it into an empty pair list. A value that is not a list
                    // leaves them unchanged.
                    List<IdLevelData> idList = GetIdLevelDatas(value) ?? (value is List<object> ? new List<IdLevelData>() : null);
                    if (idList != null)
                    {
                        m_data.Treasures = new List<Treasure>(idList.Count);
                        foreach (var item in idList)
                        {
                            m_data.Treasures.Add(new Treasure(item.Id, item.Level));
                        }
                    }
                }
                break;
            case KEY_RANKRESTTIME:
                {
                    // Same TryParse behaviour: a non-string or unparsable value sets the reset
                    // time to DateTime.MinValue.
                    DateTime.TryParse(value as string, out m_data.RankResetTime);
                }
                break;

            case KEY_INVITEDFRIENDS:
                {
                    // Each entry is turned to text with ToString. The old list is emptied before
                    // being replaced, so a list a caller got from InvitedFriends earlier becomes
                    // empty rather than showing the new friends.
                    var strList = value as List<object>;
                    List<string> invitedList = new List<string>();
                    for (int i = 0; i < strList.Count; i++)
                    {
                        invitedList.Add(strList[i].ToString());
                    }
                    if (m_data.InvitedFriends != null)
                    {
                        m_data.InvitedFriends.Clear();
                    }
                    m_data.InvitedFriends = invitedList;
                }
                break;


            case KEY_MAILBOX:
                {
                    // The dictionary is cleared in place so references obtained from MailBox stay
                    // current. A non-list value leaves the mailbox empty.
                    if (m_data.MailBox == null)
                    {
                        m_data.MailBox = new Dictionary<string, MailData>();
                    }
                    else
                    {
                        m_data.MailBox.Clear();
                    }
                    var mailArray = value as List<object>;
                    if (mailArray == null) { break; }
                    foreach (var item in mailArray)
                    {
                        if (item is Dictionary<string, object>)
                        {
                            var mail = DataUtility.CreateObject<MailData>(item as Dictionary<string, object>);
                            // Mail is keyed by sender; a later mail from the same sender_fbid
                            // replaces the earlier one.
                            m_data.MailBox[mail.sender_fbid] = mail;
                        }
                    }
                }
                break;
            case KEY_MAILSENDMARK:
                {
                    // A fresh dictionary is made each time, and a non-dictionary value leaves it
                    // empty. Each value goes through Convert.ChangeType, which accepts a DateTime
                    // or a parsable string and throws on other values, stopping the update
                    // part-way.
                    m_data.MailSendMark = new Dictionary<string, DateTime>();
                    var sendMarks = value as Dictionary<string, object>;
                    if (sendMarks == null) { break; }
                    foreach (var item in sendMarks)
                    {
                        if (!m_data.MailSendMark.ContainsKey(item.Key))
                        {
                            m_data.MailSendMark.Add(item.Key, (DateTime)Convert.ChangeType(item.Value, typeof(DateTime)));
                        }
                    }
                }
                break;
            case KEY_TREASUREBOX_CAPACITY:
                {
                    m_data.TreasureBoxCapacity = Convert.ToByte(value);
                }
                break;
            case KEY_TREASUREUSE_SLOT1:
                {
                    m_data.TreasureUseSlot1 = Convert.ToByte(value);
                }
                break;
            case KEY_TREASUREUSE_SLOT2:
                {
                    m_data.TreasureUseSlot2 = Convert.ToByte(value);
                }
                break;
            case KEY_TREASUREUSE_SLOT3:
                {
                    m_data.TreasureUseSlot3 = Convert.ToByte(value);
                }
                break;
            case KEY_LASTUSECHARACTER:
                {
                    m_data.LastUseCharacter = Convert.ToUInt16(value);
                }
                break;
            default:
                break;

        }
        // Also reached by keys without a case, which is how the local choice keys notify.
        SendValueChange(key, value);
    }

    /// <summary>
    /// A key that was watched and then fully unwatched keeps its entry with a null delegate, which
    /// the null check covers.
    /// </summary>
    private void SendValueChange(string key, object value)
    {
        Action<object> callBack = null;
        if (valueChangeCallBack.TryGetValue(key, out callBack) &&
            callBack != null)
        {
            callBack(value);
        }
    }

    /// <summary>
    /// Returns boxed numbers of the field types (uint, byte, ushort) and the live lists. Any key
    /// not listed, including the mail and treasure-slot keys, gives null.
    /// </summary>
    public object GetValue(string key)
    {
        object value = null;
        if (key == KEY_ISTEST) { value = m_data.IsTest; }
        else if (key == KEY_GUID) { value = m_data.Guid; }
        else if (key == KEY_FBID) { value = m_data.FbId; }
        else if (key == KEY_ACCESSTOKEN) { value = m_data.PlayerAccessToken; }
        else if (key == KEY_QUICKID) { value = m_data.QuickId; }
        else if (key == KEY_JEWEL) { value = m_data.Jewel; }
        else if (key == KEY_COIN) { value = m_data.GoldCoin; }
        else if (key == KEY_AP) { value = m_data.Ap; }
        else if (key == KEY_AP_RECOVER_TIME) { value = m_data.ApFullTime; }
        else if (key == KEY_EXP) { value = m_data.Exp; }
        else if (key == KEY_LV) { value = m_data.Level; }
        else if (key == KEY_SCORE) { value = m_data.Score; }
        else if (key == KEY_HPBONUSLEVEL) { value = m_data.HpBonusLevel; }
        else if (key == KEY_BALOONBONUSLEVEL) { value = m_data.BallonBonusLevel; }
        else if (key == KEY_COINBONUSLEVEL) { value = m_data.CoinBonusLevel; }
        else if (key == KEY_INVITEREWARD) { value = m_data.InviteReward; }
        else if (key == KEY_CHARACTER) { value = m_data.Characters; }
        else if (key == KEY_SKATEBOARD) { value = m_data.SkateBoards; }
        else if (key == KEY_ITEM) { value = m_data.Items; }
        else if (key == KEY_TREASURE) { value = m_data.Treasures; }
        else if (key == KEY_RANKRESTTIME) { value = m_data.RankResetTime; }
        else if (key == KEY_GIFTPOINT) { value = m_data.GiftPoint; }
        else if (key == KEY_LASTUSECHARACTER) { value = m_data.LastUseCharacter; }
        return value;
    }

    Dictionary<string, Action<object>> valueChangeCallBack;
    /// <summary>
    /// Removing before adding keeps one delegate from being registered twice on the same key, so a
    /// repeated call still yields one callback per change.
    /// </summary>
    public void WatchingValue(string key, Action<object> callBack)
    {
        if (valueChangeCallBack.ContainsKey(key))
        {
            valueChangeCallBack[key] -= callBack;
            valueChangeCallBack[key] += callBack;
        }
        else
        {
            valueChangeCallBack.Add(key, callBack);
        }
    }
    /// <summary>
    /// Unknown keys are ignored, and the entry stays even after its last callback is removed.
    /// </summary>
    public void StopWatchingValue(string key, Action<object> callBack)
    {
        if (valueChangeCallBack.ContainsKey(key))
        {
            valueChangeCallBack[key] -= callBack;
        }
    }

    #endregion

    private struct PlayerDataHolder
    {
        public bool IsTest;
        public string Guid;
        public string FbId;
        public string PlayerAccessToken;
        public uint Jewel;
        public uint GoldCoin;
        public uint GiftPoint;
        public byte Ap;
        public DateTime ApFullTime;
        public uint Exp;
        public byte Level;
        public uint Score;
        public byte HpBonusLevel;
        public byte BallonBonusLevel;
        public byte CoinBonusLevel;
        public byte InviteReward;
        public List<Character> Characters;
        public List<Skateboard> SkateBoards;
        /// <summary>
        /// Fixed table indexed by item ID, six entries once built, with index 5 holding the
        /// random-effect item.
        /// </summary>
        public List<byte> Items;
        public List<Treasure> Treasures;
        public DateTime RankResetTime;
        public List<string> InvitedFriends;
        public Dictionary<string, MailData> MailBox;
        public Dictionary<string, DateTime> MailSendMark;
        public byte TreasureBoxCapacity;
        public byte TreasureUseSlot1;
        public byte TreasureUseSlot2;
        public byte TreasureUseSlot3;
        public ushort LastUseCharacter;
        public string QuickId;
    }

    #region RankFunctions

    public List<MailData> NewsMail = new List<MailData>();

    /// <summary>
    /// 初始化RankData，在PlayerData中保存着RankDataList
    /// </summary>
    public List<RankData> RankDataList = new List<RankData>();

    /// <summary>
    /// 保存还没有提取的gift点，格式 (Key : FriendFbId)
    /// </summary>
    public Dictionary<string, bool> GiftSendMark = new Dictionary<string, bool>();

    /// <summary>
    /// Pair returned by CheckPlayerRank; 0 in either field means no rank was found.
    /// </summary>
    public struct RankCompareStruct
    {
        public uint NewRank;
        public uint OldRank;
    }

    private void IniTestRankData()
    {
    }

    /// <summary>
    /// Rebuilds the board from a dictionary whose values must be dictionaries holding "score" and
    /// "lastusecharacter"; a non-dictionary value or a missing entry throws. Each entry's key is
    /// passed to RankData with the score, and names and photo URLs start empty.
    /// </summary>
    public void InitRankData(Dictionary<string, object> friendScore)
    {
        RankDataList.Clear();

        foreach (var friend in friendScore)
        {
            string userName = string.Empty;
            string userPhotoURL = string.Empty;
            Dictionary<string, object> values = friend.Value as Dictionary<string, object>;
            uint score = Convert.ToUInt32(values["score"]);
            ushort lastusecharacter = Convert.ToUInt16(values["lastusecharacter"]);

            RankDataList.Add(new RankData(userName, score, userPhotoURL, friend.Key, lastusecharacter));
        }

        //排个序保证第一名是第一名
        RankDataList.Sort((RankData r, RankData r2) =>
        {
            return r2.Score.CompareTo(r.Score);
        });

        // After the descending sort, ranks run from 1 to n in list order: scores 500, 900, 700
        // become 900 at rank 1, 700 at rank 2 and 500 at rank 3. Tied scores get distinct
        // consecutive ranks in an order List.Sort does not fix.
        for (uint i = 0; i < RankDataList.Count; i++)
        {
            RankDataList[(int)i].Rank = i + 1;
        }
    }

    /// <summary>
    /// 更新我自己的排名数据
    /// </summary>
    public void UpdateMyRank()
    {
        //将自己的数值设置进去，需要FB查看自己的排名
        RankData self = RankDataList.Find(rank => rank.Fbid == FBID);

        // Nothing changes when the player's own entry is not on the board.
        if (self == null)
        {
            return;
        }

        //从游戏manager中读取自己的排名
        self.Score = GameManager.Instance.Score;

        // 这步排序用于查看自己的排名
        RankDataList.Sort((RankData r, RankData r2) =>
        {
            return r2.Score.CompareTo(r.Score);
        });

        for (uint i = 0; i < RankDataList.Count; i++)
        {
            RankDataList[(int)i].Rank = i + 1;
        }
    }
    /// <summary>
    /// 需要在排序完毕之后， 游戏结束之前调用这个方法
    /// </summary>
    /// <param name="newScore"></param>
    /// <returns></returns>
    public RankCompareStruct CheckPlayerRank(uint newScore)
    {
        //排个序保证第一名是第一名
        RankDataList.Sort((RankData r, RankData r2) =>
        {
            // Sorting here does not renumber. As a result, oldRank below is the rank from the last
            // InitRankData or UpdateMyRank, or 0 if the player has no entry.
            return r2.Score.CompareTo(r.Score);
        });

        uint oldRank = 0;
        uint newRank = 0;

        RankData rankdata = RankDataList.Find(rank => rank.Fbid == FBID);
        if (rankdata != null)
        {
            oldRank = rankdata.Rank;
        }

        // newRank is the first position whose score newScore matches or beats, with ties going to
        // the player; the player's own entry is part of the list. For scores 900, 700, 500, a new
        // score of 700 gives 2. A score below everyone finds nothing and becomes the list length,
        // 3 here, and an empty board gives 0.
        for (uint i = 0; i < RankDataList.Count; ++i)
        {
            if (newScore >= RankDataList[(int)i].Score)
            {
                newRank = i + 1;
                break;
            }
        }

        if (newRank == 0 && RankDataList.Count != 0)
        {
            newRank = (uint)RankDataList.Count;
        }

        return new RankCompareStruct()
        {
            NewRank = newRank,
            OldRank = oldRank
        };
    }

    #endregion
    #region Utilities

    /// <summary>
    /// 获取指定ID的角色
    /// </summary>
    /// <param name="characterId"></param>
    /// <returns></returns>
    public Character GetCharacter(ushort characterId)
    {
        // Returns the first owned character with this ID, or null when it is not owned.
        return m_data.Characters.FirstOrDefault((character) => { return character.ID == characterId; });
    }

    public Skateboard GetSkateboard(ushort skateboardId)
    {
        return m_data.SkateBoards.FirstOrDefault((skateboard) => { return skateboard.ID == skateboardId; });
    }

    public Treasure GetTreasure(ushort treasureId)
    {
        return m_data.Treasures.FirstOrDefault((treasure) => { return treasure.ID == treasureId; });
    }

    public int FriendCount
    {
        get
        {
            return 0;
        }
    }

    public int CharacterCount
    {
        get { return m_data.Characters.Count; }
    }

    public int SkateboardCount
    {
        get { return m_data.SkateBoards.Count; }
    }

    public int TreasureCount
    {
        get { return m_data.Treasures.Count; }
    }

    public int FullCharacterCount
    {
        get
        {
            // A character counts as full only at exactly level 30; the skateboard and treasure
            // counts below use the same rule.
            return m_data.Characters.Count(character => character.Level == 30);
        }
    }

    public int FullSkateboardCount
    {
        get
        {
            return m_data.SkateBoards.Count(skateboard => skateboard.Level == 30);
        }
    }

    public int FullTreasureCount
    {
        get
        {
            return m_data.Treasures.Count(treasure => treasure.Level == 30);
        }
    }

    /// <summary>
    /// Returns the count stored at this index of the item table, widened to ushort; index 5 is the
    /// random-effect item. Before KEY_ITEM has built the table, or for an index outside it, the
    /// result is 0.
    /// </summary>
    public ushort GetItemAmount(int index)
    {
        if (m_data.Items != null && index >= 0 && index < m_data.Items.Count)
        {
            return m_data.Items[index];
        }
        return 0;
    }
    #endregion
}
