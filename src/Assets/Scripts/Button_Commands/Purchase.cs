namespace Assets.Scripts.Button_Commands
{
    /// <summary>
    /// Checks a price against the player's coins or jewels, and asks before the money is spent.
    /// </summary>
    internal static class Purchase
    {
        public const ushort MaxLevelStringId = 5065;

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
            string money = price + " " + DataTableManager.GetString(withJewels ? StringIdConst.JewelStringId : StringIdConst.GoldCoinStringId);
            SharedMsgUI.Instance.ShowMsg(string.Format(DataTableManager.GetString(StringIdConst.UseMoneyToBuyStringId), money),
                DataTableManager.GetString(YesNoOption.Yes), DataTableManager.GetString(YesNoOption.No), yes, null);
        }
    }
}
