// Plain stand-in for the game server: one player's account, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace SpeedRunning.GameServer
{
    public class Account
    {
        public const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        public string Guid;
        public string FbId = "";
        public string AccessToken;
        public DateTime TokenIssued;
        public string QuickId;
        public uint Jewel = 50;
        public uint GoldCoin = 1000;
        public uint GiftPoint;
        public int Ap = 5;
        public DateTime ApFullTime = DateTime.Now;
        public uint Exp;
        public int Level = 1;
        public uint Score;
        public int HpBonusLevel;
        public int BallonBonusLevel;
        public int CoinBonusLevel;
        public int InviteReward;
        public DateTime LastDailyReward = DateTime.MinValue;
        public ushort LastPlayCharacter = 1;
        public SortedDictionary<int, int> Characters = new SortedDictionary<int, int> { { 1, 1 } };
        public SortedDictionary<int, int> SkateBoards = new SortedDictionary<int, int> { { 1, 1 } };
        public SortedDictionary<int, int> Treasures = new SortedDictionary<int, int>();
        public int[] Items = new int[6];
        public List<string> InvitedFriends = new List<string>();
        /// <summary>Gift mails by sender (the client keys its mail box by sender_fbid).</summary>
        public SortedDictionary<string, Mail> MailBox = new SortedDictionary<string, Mail>();
        /// <summary>By friend: the UTC time until which no gift can be sent to that friend again.</summary>
        public SortedDictionary<string, DateTime> MailSendMark = new SortedDictionary<string, DateTime>();
        public int TreasureBoxCapacity = 10;
        public int BoxExpansions;
        public int[] TreasureUseSlots = { 1, 0, 0 };

        /// <summary>Seconds for one AP to come back; AP comes back up to five.</summary>
        public const int ApSeconds = 480;
        public const int ApRestoreMax = 5;

        /// <summary>The AP now: the AP held, or while coming back, five less one per ApSeconds still to wait.</summary>
        public int CurrentAp()
        {
            double wait = (ApFullTime - DateTime.Now).TotalSeconds;
            return wait <= 0 ? Math.Max(Ap, ApRestoreMax) : ApRestoreMax - (int)Math.Ceiling(wait / ApSeconds);
        }

        public void GainAp(int amount)
        {
            Ap = CurrentAp() + amount;
            ApFullTime = Ap >= ApRestoreMax ? DateTime.Now : ApFullTime.AddSeconds(-ApSeconds * amount);
        }

        /// <summary>Spends one AP; false when there is none.</summary>
        public bool SpendAp()
        {
            int ap = CurrentAp();
            if (ap <= 0) return false;
            Ap = ap - 1;
            if (Ap < ApRestoreMax) ApFullTime = (ApFullTime > DateTime.Now ? ApFullTime : DateTime.Now).AddSeconds(ApSeconds);
            return true;
        }

        public JsonArray MailBoxJson()
        {
            return new JsonArray(MailBox.Values.Select(m => (JsonNode)m.ToJson()).ToArray());
        }

        public JsonObject SendMarkJson()
        {
            var marks = new JsonObject();
            foreach (var mark in MailSendMark) marks[mark.Key] = mark.Value.ToString(TimeFormat);
            return marks;
        }

        static JsonArray IdLevels(IEnumerable<KeyValuePair<int, int>> pairs)
        {
            var list = new JsonArray();
            foreach (var pair in pairs) list.Add(new JsonObject { ["Id"] = pair.Key, ["Level"] = pair.Value });
            return list;
        }

        /// <summary>The account as PlayerData reads it (its keys, in an order it can apply).</summary>
        public JsonObject ToUser()
        {
            return new JsonObject
            {
                ["Guid"] = Guid,
                ["FbId"] = FbId,
                ["AccessToken"] = AccessToken,
                ["QuickId"] = QuickId,
                ["Jewel"] = Jewel,
                ["GoldCoin"] = GoldCoin,
                ["GiftPoint"] = GiftPoint,
                ["Ap"] = CurrentAp(),
                ["ApFullTime"] = ApFullTime.ToString(TimeFormat),
                ["Exp"] = Exp,
                ["Level"] = Level,
                ["Score"] = Score,
                ["HpBonusLevel"] = HpBonusLevel,
                ["BallonBonusLevel"] = BallonBonusLevel,
                ["CoinBonusLevel"] = CoinBonusLevel,
                ["InviteReward"] = InviteReward,
                ["Characters"] = IdLevels(Characters),
                ["SkateBoards"] = IdLevels(SkateBoards),
                ["Treasures"] = IdLevels(Treasures),
                ["Items"] = IdLevels(Items.Select((amount, id) => new KeyValuePair<int, int>(id, amount))),
                ["InvitedFriends"] = new JsonArray(InvitedFriends.Select(f => (JsonNode)f).ToArray()),
                ["MailBox"] = MailBoxJson(),
                ["MailSendMark"] = SendMarkJson(),
                ["TreasureBoxCapacity"] = TreasureBoxCapacity,
                ["TreasureUseSlot1"] = TreasureUseSlots[0],
                ["TreasureUseSlot2"] = TreasureUseSlots[1],
                ["TreasureUseSlot3"] = TreasureUseSlots[2],
                ["LastPlayCharacter"] = LastPlayCharacter,
            };
        }
    }

    /// <summary>A gift mail: item1 AP, item2 gift points, valid until ValidDate (UTC).</summary>
    public class Mail
    {
        public string Sender;
        public int Ap;
        public int GiftPoints;
        public DateTime ValidDate;

        public JsonObject ToJson()
        {
            return new JsonObject
            {
                ["MailType"] = 0,
                ["NewMail"] = true,
                ["sender_fbid"] = Sender,
                ["valid_date"] = ValidDate.ToString(Account.TimeFormat),
                ["item1"] = Ap,
                ["item2"] = GiftPoints,
                ["delete"] = false,
                ["dataID"] = 0,
            };
        }
    }
}
