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
                }
                Account account = m_accounts.FirstOrDefault(a => a.AccessToken != null && a.AccessToken == Text(param, "access"));
                if (account == null)
                {
                    return new[] { Error("invalid access token") };
                }
                switch (function)
                {
                    case "strengthenattributes": return new[] { Strengthen(account, (int)param["kind"]) };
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
            return new[]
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
        }
    }
}
