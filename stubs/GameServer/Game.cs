// Plain stand-in for the game server: the accounts and the answer to each function the game sends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace SpeedRunning.GameServer
{
    public class Game
    {
        // Notice ids (SystemResponseSchema.SysType) and login error ids (LoginResponseSchema.LoginError).
        const int AppVerTooOld = 0;
        const int TokenExpired = 2;
        const int GuidInvalid = 6;
        const int DailyRewardCoins = 100;
        const int MaxLevel = 30;
        const int RandomEffectItem = 5;
        const int RandomEffectCount = 11;
        const uint GiftCost = 100;
        const int MailDays = 7;
        const uint MailGiftPoints = 10;
        // The coins of the five pre-run items, as the client prices them (GameConfig.ItemPrice).
        static readonly uint[] ItemPrice = { 300, 500, 500, 800, 1000 };

        readonly Settings m_settings;
        readonly List<Account> m_accounts = new List<Account>();
        readonly object m_lock = new object();
        int m_nextId = 1;
        readonly Random m_random = new Random();

        public Game(Settings settings)
        {
            m_settings = settings;
        }

        /// <summary>The accounts, for a look from outside (each is changed only under the game's lock).</summary>
        public IReadOnlyList<Account> Accounts { get { lock (m_lock) return m_accounts.ToArray(); } }

        /// <summary>The notices to push, then the reply, to one request.</summary>
        public IEnumerable<JsonObject> Handle(string function, JsonObject param)
        {
            lock (m_lock)
            {
                switch (function)
                {
                    case "login": return Login(param);
                    case "iap": return new[] { ReceiptRefused("google") };
                    case "upointiapvalidate": return new[] { ReceiptRefused("upoint") };
                }
                Account account = m_accounts.FirstOrDefault(a => a.AccessToken != null && a.AccessToken == Text(param, "access"));
                if (account == null)
                {
                    return new[] { Error("invalid access token") };
                }
                switch (function)
                {
                    case "strengthenattributes": return new[] { Strengthen(account, (int)param["kind"]) };
                    case "buy": return new[] { Buy(account, param) };
                    case "updateplayerdata": return new[] { UpdatePlayerData(account, param) };
                    case "playgame": return new[] { PlayGame(account, param) };
                    case "sendmail": return new[] { SendMail(account, Text(param, "receiver")) };
                    case "receivemail": return new[] { ReceiveMail(account, Text(param, "senderfbid"), (bool)param["sendback"]) };
                    case "receiveallmail": return new[] { ReceiveAllMail(account) };
                    case "invitefriend": return new[] { InviteFriend(account, Text(param, "friendfbid")) };
                    case "treasureslotunlock": return new[] { UnlockSlot(account, (int)param["unlocktype"], (int)param["unlockslot"]) };
                    case "upointqueryprice":
                    case "upointcanceltransaction": return new[] { new JsonObject() };
                    case "buyrandomeffectitem": return new[] { BuyRandomEffectItem(account) };
                    default: return new[] { Error("unknown function " + function) };
                }
            }
        }

        static JsonObject Error(string message) { return new JsonObject { ["error"] = message }; }

        static JsonObject Notice(int st) { return new JsonObject { ["function"] = "system", ["st"] = st }; }

        static JsonObject LoginError(int errid) { return new JsonObject { ["error"] = new JsonObject { ["errid"] = errid } }; }

        static string Text(JsonObject param, string key) { return param[key]?.ToString() ?? ""; }

        static string Now() { return DateTime.Now.ToString(Account.TimeFormat); }

        Account NewAccount()
        {
            int id = m_nextId++;
            var account = new Account { Guid = System.Guid.NewGuid().ToString("N"), QuickId = "Q" + id.ToString("D6") };
            m_accounts.Add(account);
            return account;
        }

        void IssueToken(Account account)
        {
            account.AccessToken = System.Guid.NewGuid().ToString("N");
            account.TokenIssued = DateTime.Now;
        }

        /// <summary>No payment can be checked here, so every receipt is refused (ServerResult.ERR_INVALID_RECEIPT).</summary>
        static JsonObject ReceiptRefused(string platform)
        {
            return new JsonObject { ["error"] = new JsonObject { ["platform"] = platform, ["errorid"] = -20 } };
        }

        static JsonObject Charge(Account account, uint price, bool withJewels)
        {
            if (withJewels ? account.Jewel < price : account.GoldCoin < price)
            {
                return Error(withJewels ? "not enough jewels" : "not enough coins");
            }
            if (withJewels) account.Jewel -= price; else account.GoldCoin -= price;
            return null;
        }

        /// <summary>What a buy reply carries of the account (lists as BuyResult reads them: JSON text).</summary>
        static JsonObject Bought(Account account, string type)
        {
            JsonObject user = account.ToUser();
            return new JsonObject
            {
                ["type"] = type,
                ["Jewel"] = account.Jewel,
                ["GoldCoin"] = account.GoldCoin,
                ["GiftPoint"] = account.GiftPoint,
                ["Ap"] = account.CurrentAp(),
                ["ApFullTime"] = account.ApFullTime.ToString(Account.TimeFormat),
                ["Characters"] = user["Characters"].ToJsonString(),
                ["SkateBoards"] = user["SkateBoards"].ToJsonString(),
                ["Treasures"] = user["Treasures"].ToJsonString(),
            };
        }

        JsonObject Buy(Account account, JsonObject param)
        {
            string type = Text(param, "type");
            switch (type)
            {
                case "character":
                {
                    int id = (int)param["character"];
                    JsonObject row = Tables.Row("Human_C", "ID", id);
                    if (row == null || account.Characters.ContainsKey(id)) return Error("cannot buy character " + id);
                    bool withJewels = (uint)row["HumanDiamond"] > 0;
                    JsonObject refused = Charge(account, withJewels ? (uint)row["HumanDiamond"] : (uint)row["HumanGold"], withJewels);
                    if (refused != null) return refused;
                    account.Characters[id] = 1;
                    return Bought(account, type);
                }
                case "skateboard":
                {
                    // A pet egg of the pet shop (Store rows of StoreType 4), drawn as BuyResult reads a draw.
                    int group = (int)param["group"];
                    JsonObject egg = Tables.Rows("Store_C").FirstOrDefault(r => (int)r["StoreType"] == 4 && (int)r["StoreEggs"] == group);
                    if (egg == null) return Error("no egg " + group);
                    JsonObject refused = Charge(account, (uint)egg["DiamondPrice01"], (int)egg["moneyType"] == 1);
                    if (refused != null) return refused;
                    account.GiftPoint += (uint)egg["GiftPoints01"];
                    var boards = Tables.Rows("Skateboard_C");
                    int id = (int)boards[m_random.Next(boards.Count)]["ID"];
                    account.SkateBoards[id] = account.SkateBoards.TryGetValue(id, out int level) ? Math.Min(level + 1, MaxLevel) : 1;
                    JsonObject reply = Bought(account, "skateboard");
                    reply["egg"] = "skateboard";
                    reply["new"] = id.ToString();
                    return reply;
                }
                case "coin":
                case "ap":
                {
                    // Coins (StoreType 2) or AP (StoreType 3) for the row's jewels, with its gift points.
                    JsonObject row = Tables.Row("Store_C", "ID", (int)param["storeid"]);
                    if (row == null || (int)row["StoreType"] != (type == "coin" ? 2 : 3)) return Error("no store item");
                    JsonObject refused = Charge(account, (uint)row["DiamondPrice"], true);
                    if (refused != null) return refused;
                    account.GiftPoint += (uint)row["GiftPoints"];
                    if (type == "coin") account.GoldCoin += (uint)row["Goods"]; else account.GainAp((int)row["Goods"]);
                    return Bought(account, type);
                }
                case "treasure":
                {
                    // A treasure chest (StoreType 5) of the group: a treasure of that rarity, drawn as BuyResult reads a draw.
                    int group = (int)param["group"];
                    JsonObject chest = Tables.Rows("Store_C").FirstOrDefault(r => (int)r["StoreType"] == 5 && (int)r["StoreEggs"] == group);
                    if (chest == null) return Error("no chest " + group);
                    JsonObject refused = Charge(account, (uint)chest["DiamondPrice01"], (int)chest["moneyType"] == 1);
                    if (refused != null) return refused;
                    var treasures = Tables.Rows("Treasure_C").Where(r => (int)r["TreasureRare"] == group).ToList();
                    int id = (int)treasures[m_random.Next(treasures.Count)]["ID"];
                    GainTreasure(account, id);
                    JsonObject reply = Bought(account, "skateboard");
                    reply["egg"] = "treasure";
                    reply["new"] = id;
                    return reply;
                }
                case "gift":
                {
                    // The gift lottery: GameSetting.BuyGiftCost (100) gift points for jewels, coins, AP or a treasure.
                    if (account.GiftPoint < GiftCost) return Error("not enough gift points");
                    account.GiftPoint -= GiftCost;
                    string[] prizes = { "jewel", "goldcoin", "ap", "treasure" };
                    string prize = prizes[m_random.Next(prizes.Length)];
                    string won;
                    switch (prize)
                    {
                        case "jewel": account.Jewel += 5; won = "5"; break;
                        case "goldcoin": account.GoldCoin += 500; won = "500"; break;
                        case "ap": account.GainAp(1); won = "1"; break;
                        default:
                            var rows = Tables.Rows("Treasure_C");
                            int id = (int)rows[m_random.Next(rows.Count)]["ID"];
                            GainTreasure(account, id);
                            won = id.ToString();
                            break;
                    }
                    JsonObject reply = Bought(account, "skateboard");
                    reply["egg"] = prize;
                    reply["new"] = won;
                    return reply;
                }
                default:
                    return Error("unknown buy type " + type);
            }
        }

        static void GainTreasure(Account account, int id)
        {
            account.Treasures[id] = account.Treasures.TryGetValue(id, out int level) ? Math.Min(level + 1, MaxLevel) : 1;
        }

        /// <summary>
        /// A gift to a friend (an account with that Facebook id): one AP in the friend's mail box, and gift
        /// points for the sender, once a day per friend.
        /// </summary>
        JsonObject SendMail(Account sender, string receiver)
        {
            Account friend = m_accounts.FirstOrDefault(a => a.FbId != "" && a.FbId == receiver);
            if (friend == null || sender.FbId == "") return Error("no friend " + receiver);
            if (sender.MailSendMark.TryGetValue(receiver, out DateTime mark) && mark > DateTime.UtcNow) return Error("sent already");
            if (!friend.MailBox.TryGetValue(sender.FbId, out Mail mail))
            {
                mail = new Mail { Sender = sender.FbId };
                friend.MailBox[sender.FbId] = mail;
            }
            mail.Ap += 1;
            mail.ValidDate = DateTime.UtcNow.AddDays(MailDays);
            sender.GiftPoint += MailGiftPoints;
            sender.MailSendMark[receiver] = DateTime.UtcNow.AddDays(1);
            return new JsonObject { ["GiftPoint"] = sender.GiftPoint, ["receiver"] = receiver, ["sendmark"] = sender.MailSendMark[receiver].ToString(Account.TimeFormat) };
        }

        static void Claim(Account account, Mail mail)
        {
            account.MailBox.Remove(mail.Sender);
            if (mail.ValidDate < DateTime.UtcNow) return;
            account.GainAp(mail.Ap);
            account.GiftPoint += (uint)mail.GiftPoints;
        }

        /// <summary>Claims the mail of one sender, and sends one back when asked. The reply names the mail by its sender, as the client keys it.</summary>
        JsonObject ReceiveMail(Account account, string sender, bool sendBack)
        {
            if (!account.MailBox.TryGetValue(sender, out Mail mail)) return Error("no mail from " + sender);
            Claim(account, mail);
            if (sendBack) SendMail(account, sender);
            account.MailSendMark.TryGetValue(sender, out DateTime mark);
            return new JsonObject
            {
                ["GiftPoint"] = account.GiftPoint, ["Ap"] = account.CurrentAp(), ["fulltime"] = account.ApFullTime.ToString(Account.TimeFormat),
                ["mailguid"] = sender, ["sendmark"] = mark.ToString(Account.TimeFormat),
            };
        }

        JsonObject ReceiveAllMail(Account account)
        {
            foreach (Mail mail in account.MailBox.Values.ToArray()) Claim(account, mail);
            return new JsonObject
            {
                ["GiftPoint"] = account.GiftPoint, ["Ap"] = account.CurrentAp(), ["fulltime"] = account.ApFullTime.ToString(Account.TimeFormat),
                ["mailbox"] = account.MailBoxJson().ToJsonString(), ["sendmark"] = account.SendMarkJson().ToJsonString(),
            };
        }

        /// <summary>Records an invited friend; the first and the third invitation earn a FriendGift reward (AP, then coins).</summary>
        JsonObject InviteFriend(Account account, string friend)
        {
            if (friend == "" || account.InvitedFriends.Contains(friend)) return new JsonObject { ["result"] = false };
            account.InvitedFriends.Add(friend);
            int rewardId = -1;
            var rewards = new JsonObject();
            if (account.InvitedFriends.Count == 1 || account.InvitedFriends.Count == 3)
            {
                rewardId = account.InvitedFriends.Count == 1 ? 1 : 2;
                JsonObject gift = Tables.Row("FriendGift_C", "ID", rewardId);
                if (rewardId == 1)
                {
                    account.GainAp((int)(uint)gift["FriendGiftNumber"]);
                    rewards["key_ap"] = account.CurrentAp();
                }
                else
                {
                    account.GoldCoin += (uint)gift["FriendGiftNumber"];
                    rewards["key_goldcoin"] = account.GoldCoin;
                }
                account.InviteReward++;
            }
            return new JsonObject
            {
                ["result"] = true,
                ["invitedfriendslist"] = new JsonArray(account.InvitedFriends.Select(f => (JsonNode)f).ToArray()).ToJsonString(),
                ["rewardlist"] = rewards.ToJsonString(),
                ["rewardid"] = rewardId,
                ["rewardgot"] = account.InviteReward,
            };
        }

        /// <summary>The ranking of the player's friends: every account signed in to Facebook, the player's own included.</summary>
        JsonObject FriendScores()
        {
            var friends = new JsonObject();
            foreach (Account friend in m_accounts.Where(a => a.FbId != ""))
            {
                friends[friend.FbId] = new JsonObject { ["score"] = friend.Score, ["lastusecharacter"] = friend.LastPlayCharacter };
            }
            return new JsonObject { ["function"] = "friendscore", ["friends"] = friends.ToJsonString() };
        }

        /// <summary>
        /// Entering a level spends one AP, and each chosen item: an owned one is used up, any other is
        /// paid for with its coins. The character played is recorded for the ranking.
        /// </summary>
        static JsonObject PlayGame(Account account, JsonObject param)
        {
            JsonArray useItems = param["useitems"].AsArray();
            uint cost = 0;
            for (int i = 0; i < useItems.Count; i++)
            {
                if ((bool)useItems[i] && account.Items[i] == 0) cost += ItemPrice[i];
            }
            if (account.GoldCoin < cost)
            {
                return Error("not enough coins");
            }
            if (!account.SpendAp())
            {
                return Error("not enough AP");
            }
            account.GoldCoin -= cost;
            for (int i = 0; i < useItems.Count; i++)
            {
                if ((bool)useItems[i] && account.Items[i] > 0) account.Items[i]--;
            }
            account.LastPlayCharacter = (ushort)param["usecharacter"];
            return new JsonObject
            {
                ["fulltime"] = account.ApFullTime.ToString(Account.TimeFormat), ["Ap"] = account.Ap,
                ["GoldCoin"] = account.GoldCoin, ["Items"] = account.ToUser()["Items"].DeepClone(),
            };
        }

        /// <summary>Opens treasure slot 2 or 3: its Unlock row's coins (unlocktype 0) or jewels (1).</summary>
        JsonObject UnlockSlot(Account account, int unlockType, int slot)
        {
            JsonObject row = Tables.Row("Unlock_C", "ID", slot);
            if (row == null || slot < 1 || slot > 3 || account.TreasureUseSlots[slot - 1] != 0) return Error("cannot unlock slot " + slot);
            JsonObject refused = Charge(account, unlockType == 1 ? (uint)row["UnlockDiamond"] : (uint)row["Unlockcost"], unlockType == 1);
            if (refused != null) return refused;
            account.TreasureUseSlots[slot - 1] = 1;
            return new JsonObject { ["TreasureUseSlot" + slot] = 1, ["GoldCoin"] = account.GoldCoin, ["Jewel"] = account.Jewel };
        }

        /// <summary>Levels up a character or a pet for its next level's coins (the *LevelNNCost column), up to level 30.</summary>
        JsonObject UpdatePlayerData(Account account, JsonObject param)
        {
            string type = Text(param, "type");
            switch (type)
            {
                case "levelupchar":
                    return LevelUp(account, account.Characters, (int)param["charid"], "Human_C", "HumanLevel{0:D2}Cost", "Characters");
                case "levelupskateboard":
                    return LevelUp(account, account.SkateBoards, (int)param["skateid"], "Skateboard_C", "SkateboardLevel{0:D2}Cost", "SkateBoards");
                case "levelcompleteupdate":
                {
                    // The run's coins and EXP are added, the best score kept, and the level follows the LV table.
                    account.GoldCoin += (uint)param["goldcoin"];
                    account.Exp += (uint)param["exp"];
                    account.Score = Math.Max(account.Score, (uint)param["score"]);
                    JsonObject lv;
                    while (account.Level < MaxLevel && (lv = Tables.Row("LV_C", "lv", account.Level)) != null && account.Exp >= (uint)lv["PlayerExp"])
                    {
                        account.Level++;
                    }
                    return new JsonObject { ["GoldCoin"] = account.GoldCoin, ["Exp"] = account.Exp, ["Level"] = account.Level, ["Score"] = account.Score };
                }
                case "leveluptreasure":
                {
                    // Treasure.NextGoldCost / NextDiamondCost: the Strong row of the treasure's level, in its rarity's column.
                    int id = (int)param["treasureid"];
                    if (!account.Treasures.TryGetValue(id, out int level) || level >= MaxLevel) return Error("cannot level up treasure " + id);
                    bool withJewels = (int)param["treasureupgradetype"] == 1;
                    string rarity = "CBAS".Substring((int)Tables.Row("Treasure_C", "ID", id)["TreasureRare"] - 1, 1);
                    JsonObject strong = Tables.Row("Strong_C", "StrongLv", level);
                    JsonObject refused = Charge(account, (uint)strong[rarity + (withJewels ? "DiamondCost" : "GoldCost")], withJewels);
                    if (refused != null) return refused;
                    account.Treasures[id] = level + 1;
                    return Treasures(account);
                }
                case "selltreasure":
                {
                    // A sold treasure gives the coins of its Treasuresend column.
                    int id = (int)param["treasureid"];
                    if (!account.Treasures.Remove(id)) return Error("no treasure " + id);
                    account.GoldCoin += (uint)Tables.Row("Treasure_C", "ID", id)["Treasuresend"];
                    return Treasures(account);
                }
                case "expandtreasurebox":
                {
                    // The n-th expansion costs the jewels of Unlock row n and adds its UnlockBoxs places.
                    JsonObject row = Tables.Row("Unlock_C", "ID", account.BoxExpansions + 1);
                    if (row == null) return Error("the box is at its largest");
                    JsonObject refused = Charge(account, (uint)row["UnlockDiamond"], true);
                    if (refused != null) return refused;
                    account.BoxExpansions++;
                    account.TreasureBoxCapacity += (int)row["UnlockBoxs"];
                    return new JsonObject { ["TreasureBoxCapacity"] = account.TreasureBoxCapacity, ["Jewel"] = account.Jewel };
                }
                default:
                    return Error("unknown update type " + type);
            }
        }

        static JsonObject Treasures(Account account)
        {
            return new JsonObject { ["Treasures"] = account.ToUser()["Treasures"].DeepClone(), ["GoldCoin"] = account.GoldCoin, ["Jewel"] = account.Jewel };
        }

        JsonObject LevelUp(Account account, SortedDictionary<int, int> owned, int id, string table, string costColumn, string key)
        {
            if (!owned.TryGetValue(id, out int level) || level >= MaxLevel) return Error("cannot level up " + id);
            JsonObject refused = Charge(account, (uint)Tables.Row(table, "ID", id)[string.Format(costColumn, level + 1)], false);
            if (refused != null) return refused;
            owned[id] = level + 1;
            return new JsonObject { [key] = account.ToUser()[key].DeepClone(), ["GoldCoin"] = account.GoldCoin };
        }

        /// <summary>Raises one of the three bonus levels (0 HP, 1 balloon, 2 coin) by one, for its Ability row's coins.</summary>
        JsonObject Strengthen(Account account, int kind)
        {
            int[] firstAbilityId = { 1, 501, 1001 };
            if (kind < 0 || kind > 2)
            {
                return Error("unknown kind");
            }
            int level = kind == 0 ? account.HpBonusLevel : kind == 1 ? account.BallonBonusLevel : account.CoinBonusLevel;
            if (level >= MaxLevel)
            {
                return Error("level cap");
            }
            JsonObject ability = Tables.Row("AbilityLv_C", "ID", firstAbilityId[kind] + level);
            uint cost = ability == null ? 0 : (uint)ability["Goldcast"];
            if (account.GoldCoin < cost)
            {
                return Error("not enough coins");
            }
            account.GoldCoin -= cost;
            level++;
            if (kind == 0) account.HpBonusLevel = level;
            else if (kind == 1) account.BallonBonusLevel = level;
            else account.CoinBonusLevel = level;
            return new JsonObject { ["kind"] = kind, ["GoldCoin"] = account.GoldCoin, ["level"] = level };
        }

        /// <summary>Draws a random effect (1 to 11) for 1200 coins, or 600 to draw again while one is held.</summary>
        JsonObject BuyRandomEffectItem(Account account)
        {
            uint cost = account.Items[RandomEffectItem] > 0 ? 600u : 1200u;
            if (account.GoldCoin < cost)
            {
                return Error("not enough coins");
            }
            account.GoldCoin -= cost;
            account.Items[RandomEffectItem] = m_random.Next(1, RandomEffectCount + 1);
            return new JsonObject { ["GoldCoin"] = account.GoldCoin, ["newEffect"] = account.Items[RandomEffectItem] };
        }

        /// <summary>
        /// A known guid finds its guest account; an unknown one is refused. With no guid, a known access
        /// token signs its account in to Facebook (the sign-in service is not rebuilt: the account gets a
        /// Facebook id); otherwise a new guest account is made. An expired token and a too old app get
        /// their notice.
        /// </summary>
        IEnumerable<JsonObject> Login(JsonObject param)
        {
            Version appVersion, minVersion;
            if (!Version.TryParse(Text(param, "aver"), out appVersion) || (Version.TryParse(m_settings.MinAppVersion, out minVersion) && appVersion < minVersion))
            {
                return new[] { Notice(AppVerTooOld), LoginError(0) };
            }
            string guid = Text(param, "guid");
            string access = Text(param, "access");
            Account byToken = access == "" ? null : m_accounts.FirstOrDefault(a => a.AccessToken == access);
            if (byToken != null && (DateTime.Now - byToken.TokenIssued).TotalSeconds >= m_settings.TokenLifetimeSeconds)
            {
                return new[] { Notice(TokenExpired), LoginError(0) };
            }

            Account account;
            bool isNew = false;
            if (guid != "")
            {
                account = m_accounts.FirstOrDefault(a => a.Guid == guid);
                if (account == null)
                {
                    return new[] { LoginError(GuidInvalid) };
                }
            }
            else if (byToken != null)
            {
                account = byToken;
                if (account.FbId == "")
                {
                    account.FbId = "fb" + account.QuickId;
                }
            }
            else
            {
                account = NewAccount();
                isNew = true;
            }
            IssueToken(account);

            bool dailyReward = account.LastDailyReward.Date != DateTime.Now.Date;
            if (dailyReward)
            {
                account.LastDailyReward = DateTime.Now;
                account.GoldCoin += DailyRewardCoins;
            }
            var replies = new List<JsonObject>
            {
                new JsonObject
                {
                    ["user"] = account.ToUser().ToJsonString(),
                    ["newuser"] = isNew,
                    ["time"] = Now(),
                    ["dailyreward"] = dailyReward,
                    ["pitem"] = new JsonArray("jewel_1", "jewel_2", "jewel_3", "jewel_4", "jewel_5"),
                },
            };
            if (account.FbId != "")
            {
                replies.Add(FriendScores());
            }
            return replies;
        }
    }
}
