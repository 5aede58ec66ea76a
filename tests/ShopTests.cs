/*
 * Buys coins, AP, jewels, treasures and gifts through the shop screens of PlayerTest's signed-in
 * account. Buttons are clicked with a purpose type and an item tag. A purchase is confirmed with
 * Game.Yes, and the test waits for the reply to change Game.Manager. SetJewels lowers jewels on
 * both the server and the client so the "too few" checks fail without a request. The account
 * starts with 50 jewels, so the spent amounts can be read from the totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cynelor.Store;
using SpeedRunning.GameServer;
using UnityEngine;
using Xunit;

public class ShopTests : PlayerTest
{
    /// <summary>
    /// Writes jewels to the server account and to the client, so both agree without a relogin.
    /// </summary>
    private void SetJewels(uint jewels)
    {
        Account.Jewel = jewels;
        Game.Manager.UpdatePlayerData(new Dictionary<string, object> { { "Jewel", (long)jewels } });
    }

    [Fact]
    public void CoinsAreBoughtWithJewelsUnlessThereAreTooFew()
    {
        uint coins = Game.Manager.Money;
        Game.Click(BtnPurposeType.OpenCoinShopUI);
        Game.Click(BtnPurposeType.BuyCoin, null, TagConst.CoinShopItem2);
        Game.Yes();
        // Shop item 2 gives 4000 coins for 20 jewels, 50 down to 30.
        Game.FramesUntil(() => Game.Manager.Money == coins + 4000);
        Assert.Equal(30u, Game.Manager.Jewel);
        Game.Shared.Closed();

        SetJewels(3);
        Game.Click(BtnPurposeType.BuyCoin, null, TagConst.CoinShopItem1);
        // With 3 jewels, item 1 is refused by the client and the shared dialog explains why.
        Assert.Equal("Not enough jewels.", Game.Shared.YesNo.TextLabel.text);
    }

    [Fact]
    public void ApIsBoughtWithJewelsUnlessThereAreTooFew()
    {
        Game.Click(BtnPurposeType.OpenHeartShopUI);
        Game.Click(BtnPurposeType.BuyAP, null, TagConst.HeartShopItem3);
        Game.Yes();
        // Heart item 3 raises AP to 8 and costs 6 jewels, 50 down to 44.
        Game.FramesUntil(() => Game.Manager.Ap == 8);
        Assert.Equal(44u, Game.Manager.Jewel);
        Game.Shared.Closed();

        SetJewels(1);
        Game.Click(BtnPurposeType.BuyAP, null, TagConst.HeartShopItem1);
        Assert.Equal("Not enough jewels.", Game.Shared.YesNo.TextLabel.text);
    }

    [Fact]
    public void JewelShopShowsTheStoresItems()
    {
        Game.Click(BtnPurposeType.OpenJewelShopUI);

        Assert.True(Game.UI.IsUIShow(UIType.JewelShop));
        // Sorted as numbers, because the labels' on-screen order is not the tested rule.
        var goods = UnityEngine.Object.FindObjectsOfType<ShopItemModel>().Select(m => m.GoodsLabel.text).OrderBy(g => int.Parse(g));
        Assert.Equal(new[] { "10", "55", "120", "260", "700" }, goods);
    }

    [Fact]
    public void JewelPurchaseIsCancelledAsUnpaid()
    {
        Game.Click(BtnPurposeType.OpenJewelShopUI);
        var buy = GameObject.FindGameObjectWithTag(TagConst.JewelShopItem2).GetComponent<UIButton>();

        buy.OnClick();

        // Without a completed store payment the loading mask is closed again and no jewels are
        // added.
        Assert.False(Game.Shared.LoadingMask.activeSelf);
        Assert.Equal(50u, Game.Manager.Jewel);
    }

    [Fact]
    public void AReportedPaymentIsSentAndItsReceiptRefused()
    {
        Game.Shared.ShowLoading(true);
        // A store purchase event starts the receipt check with the server. The mask closes when
        // the reply arrives.
        StoreEvents.OnMarketPurchase("jewel_1", "receipt", "signature");
        Game.FramesUntil(() => !Game.Shared.LoadingMask.activeSelf);

        // The server refuses the receipt, so neither side gains jewels.
        Assert.Equal(50u, Game.Manager.Jewel);
        Assert.Equal(50u, Account.Jewel);
    }

    [Fact]
    public void TreasureShopDrawsATreasureOfTheGroup()
    {
        var notices = RewardNotifyManager.Instance;
        Game.Click(BtnPurposeType.OpenTreasureShopUI);
        Game.Click(BtnPurposeType.BuyTreasure, null, TagConst.TreasureShopGroup2);
        Game.Yes();
        // The jewel cost (20) and the notice manager becoming active both mark the draw's reply.
        Game.FramesUntil(() => Game.Manager.Jewel == 30 && RewardNotifyManager.Instance.isActiveAndEnabled);
        Game.FramesUntil(() => UnityEngine.Object.FindObjectOfType<RewardNotifyUI>() != null);

        int treasure = Account.Treasures.Keys.Single();
        // Group 2 draws a treasure of rarity 2, the only treasure the account then owns.
        Assert.Equal(2, Game.Manager.GetTreasure((ushort)treasure).Rare);
        Assert.Contains(" X 1", UnityEngine.Object.FindObjectOfType<RewardNotifyUI>().TextLabel.text);
    }

    [Fact]
    public void GiftLotteryDrawsAPrizeAndCloses()
    {
        Account.GiftPoint = 150;
        Game.Relogin();
        Game.Click(BtnPurposeType.OpenGiftLotteryUI);
        Game.Click(BtnPurposeType.BuyGift, null, TagConst.TreasureShopGroup1);
        Game.Yes();
        Game.FramesUntil(() => !Game.UI.IsUIShow(UIType.GiftLottery));

        // The lottery costs 100 gift points, 150 down to 50, and closes its screen afterwards.
        Assert.Equal(50u, Account.GiftPoint);
        Game.FramesUntil(() => UnityEngine.Object.FindObjectOfType<RewardNotifyUI>() != null);
    }

    [Fact]
    public void TreasureCallsChangeThePlayersData()
    {
        Account.Treasures[3] = 1;
        Account.Treasures[5] = 1;
        Account.GoldCoin = 5000;
        Game.Relogin();
        var request = UnitySingleton<ServerRequest>.Instance;

        // Four requests are sent without waiting. Waiting for 20 jewels covers the two
        // jewel-costing calls.
        request.LevelUpTreasure(3, (ushort)Treasure.UpgradeType.CoinUpgrade);
        request.SellTreasure(5);
        request.ExpandTreasureBox();
        request.TreasureSlotUnlock(1, 2);
        Game.FramesUntil(() => Game.Manager.Jewel == 20);

        Assert.Equal(2, Game.Manager.GetTreasure(3).Level);
        Assert.Null(Game.Manager.GetTreasure(5));
        // The upgrade costs 200 coins and selling treasure 5 returns 300.
        Assert.Equal(5000u - 200 + 300, Game.Manager.Money);
        // Expanding the box and unlocking the slot together cost 30 jewels.
        Assert.Equal(50u - 10 - 20, Game.Manager.Jewel);

        uint money = Game.Manager.Money;
        request.SellTreasure(3);
        // Waits for the coin change, since that is the only visible reply to the sale.
        Game.FramesUntil(() => Game.Manager.Money != money);
        Assert.Null(Game.Manager.GetTreasure(3));
    }
}
