using System;

namespace SpeedRunning.Config
{
    /// <summary>
    /// Fixed game rules that are not in the data tables.
    /// </summary>
    public static class GameConfig
    {
        /// <summary>
        /// Coin prices of the five pre-run items, by item index.
        /// </summary>
        public static readonly ushort[] ItemPrice = { 300, 500, 500, 800, 1000 };

        /// <summary>
        /// The levels whose rewards the ...010Reward, ...020Reward and ...030Reward columns hold.
        /// </summary>
        public static readonly int[] CharacterRewardLevels = { 10, 20, 30 };

        // Each bonus has 30 Ability rows: HP from id 1, score (balloon) from 501, money (coin) from
        // 1001; level 0 has no row.
        public static int GetHPAbilityID(int level)
        {
            return 1 + Math.Min(level, 30) - 1;
        }

        public static int GetScoreAbilityID(int level)
        {
            return 501 + Math.Min(level, 30) - 1;
        }

        public static int GetMoneyAbilityID(int level)
        {
            return 1001 + Math.Min(level, 30) - 1;
        }
    }
}
