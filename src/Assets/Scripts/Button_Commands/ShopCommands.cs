using System.Collections.Generic;
using System.Linq;
using Cynelor.Store;

namespace Assets.Scripts.Button_Commands
{
    /// <summary>
    /// The Store row a shop button stands for: its tag is the n-th of the shop's tags, and the row is
    /// the n-th Store row of the shop's StoreType, in the table's order.
    /// </summary>
    internal static class ShopEntry
    {
        public const byte JewelShop = 1;
        public const byte CoinShop = 2;
        public const byte HeartShop = 3;
        public const byte TreasureShop = 5;

        public static StoreData Of(UIButton button, List<string> tags, byte storeType)
        {
            int index = button != null ? tags.IndexOf(button.tag) : -1;
            if (index < 0)
            {
                return null;
            }
            return DataTableManager.GetAllDataOfOneType(EnumDataTables.Store).OfType<StoreData>()
                .Where(row => row.StoreType == storeType).ElementAtOrDefault(index);
        }
    }

    /// <summary>
    /// Buys a shop entry for its jewels.
    /// </summary>
    public abstract class BuyWithJewelsCmd : ICommand
    {
        private readonly StoreData entry;

        protected BuyWithJewelsCmd(UIButton button, List<string> tags, byte storeType)
        {
            entry = ShopEntry.Of(button, tags, storeType);
        }

        protected abstract void Buy(ushort storeId);

        public void Do()
        {
            if (entry != null)
            {
                ushort id = entry.ID;
                Purchase.Ask(entry.DiamondPrice, true, () => Buy(id));
            }
        }
    }

    public class CheckBuyCoinCmd : BuyWithJewelsCmd
    {
        public CheckBuyCoinCmd(UIButton button) : base(button, TagConst.CoinShopItems, ShopEntry.CoinShop)
        {
        }

        protected override void Buy(ushort storeId)
        {
            UnitySingleton<ServerRequest>.Instance.BuyCoin(storeId);
        }
    }

    /// <summary>
    /// Buys AP ("hearts").
    /// </summary>
    public class CheckBuyHeartCmd : BuyWithJewelsCmd
    {
        public CheckBuyHeartCmd(UIButton button) : base(button, TagConst.HeartShopItems, ShopEntry.HeartShop)
        {
        }

        protected override void Buy(ushort storeId)
        {
            UnitySingleton<ServerRequest>.Instance.BuyHeart(storeId);
        }
    }

    /// <summary>
    /// Opens the jewel shop and asks the store for its items; JewelShopUI fills its slots when the
    /// store has answered.
    /// </summary>
    public class ShowJewelShopUICmd : ICommand
    {
        public void Do()
        {
            UnitySingleton<UIManager>.Instance.ShowUI(UIType.JewelShop);
            CynelorStore.RefreshMarketItems();
        }
    }

    /// <summary>
    /// Buys jewels for real money through the store; the loading mask stays until the store answers.
    /// </summary>
    public class CheckBuyJewelCmd : ICommand
    {
        private readonly StoreData entry;

        public CheckBuyJewelCmd(UIButton button)
        {
            entry = ShopEntry.Of(button, TagConst.JewelShopItems, ShopEntry.JewelShop);
        }

        public void Do()
        {
            MarketItem item;
            if (entry == null || !StoreInfo.MarketItemsDict.TryGetValue(entry.ID, out item))
            {
                return;
            }
            SharedMsgUI.Instance.ShowLoading(true);
            CynelorStore.BuyMarketItem(item.ProductId);
        }
    }

    /// <summary>
    /// Draws a treasure from one of the treasure shop's three groups.
    /// </summary>
    public class CheckBuyTreasureCmd : ICommand
    {
        private readonly StoreData entry;

        public CheckBuyTreasureCmd(UIButton button)
        {
            entry = ShopEntry.Of(button, TagConst.TreasureShopGroups, ShopEntry.TreasureShop);
        }

        public void Do()
        {
            if (entry != null)
            {
                ushort group = entry.StoreEggs;
                Purchase.Ask(entry.DiamondPrice01, entry.moneyType == 1, () => UnitySingleton<ServerRequest>.Instance.BuyTreasure(group));
            }
        }
    }

    /// <summary>
    /// Draws from the gift lottery for GameSetting.BuyGiftCost gift points; the button's group tag
    /// picks the package.
    /// </summary>
    public class CheckBuyGiftCmd : ICommand
    {
        private readonly ushort package;

        public CheckBuyGiftCmd(UIButton button)
        {
            package = (ushort)(button != null ? TagConst.TreasureShopGroups.IndexOf(button.tag) + 1 : 0);
        }

        public void Do()
        {
            if (package == 0)
            {
                return;
            }
            if (UnitySingleton<GameManager>.Instance.GiftPoint < GameSetting.BuyGiftCost)
            {
                SharedMsgUI.Instance.ShowMsg(DataTableManager.GetString(StringIdConst.NotEnoughGiftPointStringId), DataTableManager.GetString(YesNoOption.Yes), null);
                return;
            }
            ushort which = package;
            Purchase.Confirm(GameSetting.BuyGiftCost + " " + DataTableManager.GetString(StringIdConst.GiftPointStringId), () => UnitySingleton<ServerRequest>.Instance.BuyGift(which));
        }
    }
}
