namespace Assets.Scripts.Button_Commands
{
    /// <summary>
    /// Checks a price against the player's coins or jewels, and asks before the money is spent.
    /// </summary>
    internal static class Purchase
    {
        private const ushort MaxLevelStringId = 5065;

        public static bool CanPay(uint price, bool withJewels)
        {
            GameManager gameManager = UnitySingleton<GameManager>.Instance;
            if (!withJewels && gameManager.Money < price)
            {
                SharedMsgUI.Instance.ShowNotEnoughCoin();
                return false;
            }
            if (withJewels && gameManager.Jewel < price)
            {
                SharedMsgUI.Instance.ShowMsg(DataTableManager.GetString(StringIdConst.NotEnoughJewelStringId), DataTableManager.GetString(YesNoOption.Yes), null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Asks whether to pay the price, when it can be paid; yes runs the purchase.
        /// </summary>
        public static void Ask(uint price, bool withJewels, EventDelegate.Callback yes)
        {
            if (!CanPay(price, withJewels))
            {
                return;
            }
            Confirm(price + " " + DataTableManager.GetString(withJewels ? StringIdConst.JewelStringId : StringIdConst.GoldCoinStringId), yes);
        }

        /// <summary>
        /// Asks whether to spend the cost (a number and its currency's name); yes runs the purchase.
        /// </summary>
        public static void Confirm(string cost, EventDelegate.Callback yes)
        {
            SharedMsgUI.Instance.ShowMsg(string.Format(DataTableManager.GetString(StringIdConst.UseMoneyToBuyStringId), cost),
                DataTableManager.GetString(YesNoOption.Yes), DataTableManager.GetString(YesNoOption.No), yes, null);
        }

        /// <summary>
        /// A level-up for the next level's coins; level 30 is the cap.
        /// </summary>
        public static void AskLevelUp(int level, uint nextCost, EventDelegate.Callback yes)
        {
            if (level >= 30)
            {
                SharedMsgUI.Instance.ShowMsg(DataTableManager.GetString(MaxLevelStringId), DataTableManager.GetString(YesNoOption.Yes), null);
                return;
            }
            Ask(nextCost, false, yes);
        }
    }
}
