/*
 * Checks the start-screen menu against the player's account. PlayerTest provides a signed-in
 * Account and the game session. Most tests push values in through UpdatePlayerData or through
 * button handlers, then read the menu's private widgets through Game.Field. Some checks happen
 * right after the call, showing the UI updates at once. Others wait frames for server replies or
 * scene changes. The last tests cover language switching and the queue of reward notices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SpeedRunning.GameServer;
using UnityEngine;
using Xunit;

public class MenuTests : PlayerTest
{
    /// <summary>
    /// The start-screen menu component that these tests read and click.
    /// </summary>
    private static MainUI Menu
    {
        get { return Game.UI.MainUI.GetComponent<MainUI>(); }
    }


    /// <summary>
    /// Shortens Game.Shared, which holds the shared yes/no dialogs and the loading mask.
    /// </summary>
    private static SharedMsgUI Shared
    {
        get { return Game.Shared; }
    }

    [Fact]
    public void MenuShowsThePlayersState()
    {
        // The labels are filled in on the first frame after login.
        Game.Frames(1);
        Assert.Equal("ID: " + Account.QuickId, Game.Field<UILabel>(Menu, "QuickIdLabel").text);
        Assert.Equal(Account.GoldCoin, Game.Field<NumberUI_UInt>(Menu, "CoinLabel").Value);
        // The account begins the test at full AP (5), and the mail badge is off.
        Assert.Equal(5, Game.Field<SpriteCounter>(Menu, "ActionPoint").Value);
        Assert.Equal("0%", Game.Field<UILabel>(Menu, "EXPLabel").text);
        Assert.False(Game.Field<UISprite>(Menu, "NewMailNotice").enabled);

        // Sets the full-AP time 12m30s ahead in the server's own time format, which lowers the AP
        // shown.
        Game.Manager.UpdatePlayerData(new Dictionary<string, object> { { "ApFullTime", Game.Manager.ServerNowTime.AddMinutes(12).AddSeconds(30).ToString("yyyy-MM-dd HH:mm:ss") } });
        Game.Frames(1);
        Assert.Equal(3, Game.Field<SpriteCounter>(Menu, "ActionPoint").Value);
        // The countdown is read one frame later, so it may already have ticked down one second.
        Assert.Matches(@"^4M (29|30)S$", Game.Field<UILabel>(Menu, "ActionPointRecoverTimeLabel").text);
    }

    [Fact]
    public void DailyRewardMessageShowsOnce()
    {
        // A reward last taken yesterday makes the next login due one.
        Account.LastDailyReward = DateTime.Now.AddDays(-1);
        // Keeps saved data so the guest login returns to the same account.
        Game.Start(keepSavedData: true);
        Game.UI.LoginGUI.GuestLoginOnClick();
        Game.UntilScene("StartScreen");
        Assert.True(Shared.YesNoWithTitle.gameObject.activeSelf);
        Assert.Equal("Daily mail rewards got!", Shared.YesNoWithTitle.TextLabel.text);
        Shared.YesNoWithTitle.YesOnlyButton.OnClick();
        // The flag is cleared once the message is confirmed, so it does not show again.
        Assert.False(Game.Manager.GotDailyReward);

        // Leaving the start screen and coming back must not bring the message back.
        Game.Manager.ChangeToScene("LoginScreen");
        Game.UntilScene("LoginScreen");
        Game.Manager.ChangeToScene("StartScreen");
        Game.UntilScene("StartScreen");
        Assert.False(Shared.YesNoWithTitle.gameObject.activeSelf);
    }

    [Fact]
    public void StatusFollowsReplies()
    {
        // Only a reply is applied, with no frame waited, so the menu must update straight from
        // UpdatePlayerData.
        Game.Manager.UpdatePlayerData(new Dictionary<string, object> { { "GoldCoin", 777L }, { "Exp", 333L }, { "Ap", 3L } });

        Assert.Equal(777u, Game.Field<NumberUI_UInt>(Menu, "CoinLabel").Value);
        Assert.Equal(3, Game.Field<SpriteCounter>(Menu, "ActionPoint").Value);
        Assert.Equal("33%", Game.Field<UILabel>(Menu, "EXPLabel").text);
    }

    [Fact]
    public void PickedItemsComeOffTheCoinsShownAndUnpaidOnesAreRefused()
    {
        // The item list is on the menu's second page.
        Menu.GotoPage2();
        var items = Game.Field<ItemSelection[]>(Menu, "Items");
        var coins = Game.Field<NumberUI_UInt>(Menu, "CoinLabel");
        uint money = Game.Manager.Money;
        Func<int, UIEventListener> listener = i => Game.Field<UIEventListener>(items[i], "eventListener");

        // Selecting item 4 takes its price (1000) off the coins shown, before anything is sent.
        UICamera.Press(listener(4).gameObject, true);
        Assert.True(items[4].Selected);
        Assert.Equal(money - 1000, coins.Value);

        // The player cannot pay for item 3 after item 4's price is taken off, so it is neither
        // selected nor marked for use.
        UICamera.Press(listener(3).gameObject, true);
        Assert.False(items[3].Selected);
        Assert.False(Game.Manager.GetItemUsing(3));

        // Pressing item 4 again deselects it and gives its price back to the display.
        UICamera.Press(listener(4).gameObject, true);
        Assert.False(items[4].Selected);
        Assert.Equal(money, coins.Value);
    }

    [Fact]
    public void CoinBonusUpgradesUntilCoinsOrTheCapRunOut()
    {
        Menu.GotoPage2();
        Menu.AttributeButtonClick();
        Game.FramesUntil(() => Game.Manager.CoinBonusLevel == 1);
        // After the upgrade, the client's money matches the server account's coins.
        Assert.Equal(Account.GoldCoin, Game.Manager.Money);
        Assert.Equal("LV. 1", Game.Field<UILabel>(Menu, "AttributeLV").text);

        Account.GoldCoin = 10;
        // Sets 10 coins on both the server and the client, so the next upgrade cannot be paid.
        Game.Manager.UpdatePlayerData(new Dictionary<string, object> { { "GoldCoin", 10L } });
        Shared.Closed();
        Menu.AttributeButtonClick();
        Assert.Equal("Not enough coins.", Shared.YesNo.TextLabel.text);

        // At level 30 the button is disabled and labelled Max, even with plenty of coins.
        Game.Manager.UpdatePlayerData(new Dictionary<string, object> { { "CoinBonusLevel", 30L }, { "GoldCoin", 999999L } });
        Menu.GotoPage2();
        Assert.False(Game.Field<UIButton>(Menu, "AttributeButton").isEnabled);
        Assert.Equal("Max", Game.Field<UILabel>(Menu, "AttributeButtonLabel").text);
    }

    [Fact]
    public void RandomEffectItemIsBoughtThenRefreshed()
    {
        Menu.GotoPage2();
        var items = Game.Field<ItemSelection[]>(Menu, "Items");
        // Selects item 5 before setting coins, so the buy button acts on that item.
        UICamera.Press(Game.Field<UIEventListener>(items[5], "eventListener").gameObject, true);
        Account.GoldCoin = 5000;
        Game.Manager.UpdatePlayerData(new Dictionary<string, object> { { "GoldCoin", 5000L } });
        uint money = Game.Manager.Money;

        Menu.FunctionButtonClick();
        Game.FramesUntil(() => Game.Manager.GetItemAmount(5) > 0);
        // Buying the item costs 1200 coins and marks it for use.
        Assert.Equal(money - 1200, Game.Manager.Money);
        Assert.True(Game.Manager.GetItemUsing(5));

        Menu.FunctionButtonClick();
        // A second click refreshes the item for 600 more, so 1800 coins in all are spent.
        Game.FramesUntil(() => Game.Manager.Money == money - 1800);
        Assert.Equal(Account.Items[5], Game.Manager.GetItemAmount(5));
    }

    [Fact]
    public void OtherLanguageReturnsToTheLoginScreenWithItsStrings()
    {
        var language = Game.UI.LanguageSettingUI.GetComponent<LanguageSettingsUI>();
        Game.UI.ShowUI(UIType.LanguageSetting);
        // Switching language sends the game back to the login screen.
        language.SetTraditionalChinese();
        Game.UntilScene("LoginScreen");

        // The string table now returns the Traditional Chinese text for the same id.
        Assert.Equal("確定", DataTableManager.GetString(StringIdConst.YesStringId));
        language.SetEnglish();
        // Switching back to English takes effect without waiting for frames.
        Assert.Equal("OK", DataTableManager.GetString(StringIdConst.YesStringId));
    }

    [Fact]
    public void RewardNoticesShowOneAfterTheOther()
    {
        var notices = RewardNotifyManager.Instance;
        var ui = Game.Field<RewardNotifyUI>(notices, "mNotifyUI");
        // A second Show while the first notice is open queues behind it instead of replacing it.
        notices.Show("first", RewardNotifyUI.IconType.Gift, 0, "gift_ap", "one", null);
        bool secondConfirmed = false;
        notices.Show("second", RewardNotifyUI.IconType.Treasure, 2, "treasure_3", "two", () => secondConfirmed = true);
        Game.Frames(1);
        Assert.Equal("first", ui.TitleLabel.text);

        // Confirming the first notice brings up the second in the same UI, which stays active.
        ui.YesOnlyButton.OnClick();
        Game.Frames(1);
        Assert.True(ui.gameObject.activeSelf);
        Assert.Equal("second", ui.TitleLabel.text);
        ui.YesOnlyButton.OnClick();
        // The callback runs only when its own notice is confirmed.
        Assert.True(secondConfirmed);
    }
}
