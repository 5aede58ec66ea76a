using System;
using System.Linq;
using SpeedRunning.GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The base constructor starts the server on a free port and logs a returning guest in; Dispose
/// stops that server.
/// </summary>
public class CommandTests : PlayerTest
{
    /// <summary>The character screen's row for the character, as the screen shows it.</summary>
    private static CharacterBorder CharacterRow(ushort id)
    {
        // Find matches the child named "Character" plus the ID; if no row exists it gives null,
        // and the GetComponent call then throws.
        Game.Click(BtnPurposeType.OpenCharacterUI);
        return Game.UI.CharacterUI.transform.Find("Character" + id).GetComponent<CharacterBorder>();
    }

    /// <summary>The pet list's row for the pet.</summary>
    private static PetUIModel PetRow(ushort id)
    {
        Game.Click(BtnPurposeType.OpenPetUI);
        // Single throws unless exactly one pet row carries that skateboard ID.
        return Game.UI.SkateboardUI.GetComponentsInChildren<PetUIModel>().Single(r => r.Skateboard.ID == id);
    }

    private void SetCoins(uint coins)
    {
        // The coins are set on the server account and pushed to the client as well, so the
        // client's price check and the server's charge see the same amount.
        Account.GoldCoin = coins;
        Game.Manager.UpdatePlayerData(new System.Collections.Generic.Dictionary<string, object> { { "GoldCoin", (long)coins } });
    }

    [Fact]
    public void ScreensOpenAndClose()
    {
        Game.Click(BtnPurposeType.OpenPetShopUI);
        // Each screen is opened and closed through its own button purpose, the way a player's tap
        // would do it.
        Assert.True(Game.UI.IsUIShow(UIType.SkateboardShop));
        Game.Click(BtnPurposeType.ClosePetShopUI);
        Assert.False(Game.UI.IsUIShow(UIType.SkateboardShop));

        Game.Click(BtnPurposeType.OpenGameSettingUI);
        Assert.True(Game.UI.IsUIShow(UIType.GameSettings));
        Game.Click(BtnPurposeType.OpenRankUI);
        // Opening the rank screen closes the settings screen, and the main menu's first page stays
        // shown.
        Assert.False(Game.UI.IsUIShow(UIType.GameSettings));
        Assert.True(Game.UI.MainUI.GetComponent<MainUI>().Page1.activeSelf);

        // This variable is the friends list the invite screen reads; it is cleared at the end so
        // the list does not carry into later tests.
        Environment.SetEnvironmentVariable("SPEEDRUNNING_FACEBOOK_FRIENDS", "fb-amy=Amy");
        Game.Click(BtnPurposeType.OpenInviteFriendsUI);
        Assert.True(Game.UI.IsUIShow(UIType.InviteFriend));
        Assert.Empty(Game.UI.InviteFriendUI.GetComponentsInChildren<FriendInviteDisplayer>());
        Environment.SetEnvironmentVariable("SPEEDRUNNING_FACEBOOK_FRIENDS", null);
    }

    [Fact]
    public void SelectingSetsTheCharacterAndThePet()
    {
        // The account maps IDs to levels; this gives the player character 2 and pet 2 at level 1,
        // and the relogin loads them.
        Account.Characters[2] = 1;
        Account.SkateBoards[2] = 1;
        Game.Relogin();
        var petListHeard = new System.Collections.Generic.List<object>();
        // Every value announced for "SkateBoards" is recorded, so the check below can require each
        // of them to be a list of skateboards.
        Game.Manager.WatchingValue("SkateBoards", petListHeard.Add);

        Game.Click(BtnPurposeType.SelectCharacter, CharacterRow(2));
        Game.Click(BtnPurposeType.SelectPet, PetRow(2));
        Assert.All(petListHeard, heard => Assert.IsType<System.Collections.Generic.List<Skateboard>>(heard));

        Assert.Equal(2, Game.Manager.CurrentCharacter.ID);
        Assert.Equal(2, Game.Manager.CurrentSkateboard.ID);
        // Choosing character 2 as the main character leaves the relay choice on character 1.
        Assert.Equal(1, Game.Manager.CurrentRelayCharacter.ID);
    }

    [Fact]
    public void BuyingACharacterChecksItsConditionAndPrice()
    {
        // At account level 1, buying character 2 shows its level condition instead of a price; the
        // message is closed before the next try.
        Game.Click(BtnPurposeType.BuyCharacter, CharacterRow(2));
        Assert.Equal("Reach account level 2", Game.Shared.YesNo.TextLabel.text);
        Game.Shared.Closed();

        Game.Manager.UpdatePlayerData(new System.Collections.Generic.Dictionary<string, object> { { "Level", 2L } });
        // At level 2 with only 100 coins, the price check fails next.
        SetCoins(100);
        Game.Click(BtnPurposeType.BuyCharacter, CharacterRow(2));
        Assert.Equal("Not enough coins.", Game.Shared.YesNo.TextLabel.text);
        Game.Shared.Closed();

        SetCoins(2500);
        Game.Click(BtnPurposeType.BuyCharacter, CharacterRow(2));
        Game.Yes();
        // The purchase goes through a server reply, so frames run until the character appears;
        // 2500 coins less the price leaves 500.
        Game.FramesUntil(() => Game.Manager.GetCharacter(2) != null);
        Assert.Equal(500u, Game.Manager.Money);
    }

    [Fact]
    public void LevellingUpACharacterCostsItsNextLevelUpToTheCap()
    {
        CharacterBorder row = CharacterRow(1);
        Game.Click(BtnPurposeType.LevelUpCharacter, row);
        Game.Yes();
        Game.FramesUntil(() => Game.Manager.GetCharacter(1).Level == 2);
        // The money shown must match whatever the server charged, so this check does not fix the
        // level-up price.
        Assert.Equal(Account.GoldCoin, Game.Manager.Money);
        // The row already shown updates its level label in place, without the screen being
        // reopened.
        Assert.Equal("Lv.2", Game.Field<UILabel>(row, "levelLabel").text);
        Game.Click(BtnPurposeType.OpenCharacterInfoUI, CharacterRow(1));
        Assert.Equal(2, Game.UI.CharacterInfoUI.GetComponent<CharacterBorder>().Character.Level);

        // At level 30 the level-up is refused with "Max level" before any question is asked.
        Account.Characters[1] = 30;
        Game.Relogin();
        Game.Click(BtnPurposeType.LevelUpCharacter, CharacterRow(1));
        Assert.Equal("Max level", Game.Shared.YesNo.TextLabel.text);
    }

    [Fact]
    public void CharacterInfoShowsTheClickedCharacter()
    {
        Game.Click(BtnPurposeType.OpenCharacterInfoUI, CharacterRow(2));
        Assert.True(Game.UI.IsUIShow(UIType.CharacterInfo));
        Assert.Equal(2, Game.UI.CharacterInfoUI.GetComponent<CharacterBorder>().Character.ID);
    }

    [Fact]
    public void RelayChoiceRefreshesTheRelayList()
    {
        Account.Characters[2] = 1;
        Account.Characters[3] = 1;
        Game.Relogin();
        var screen = Game.UI.RelaySelectUI.GetComponent<RelaySelectUI>();
        Game.Click(BtnPurposeType.OpenRelaySettingUI);
        Assert.True(Game.UI.IsUIShow(UIType.RelaySelectUI));

        // The rows are read from the screen's private "characters" list, because the assertions
        // need each row's icon state.
        var rows = Game.Field<System.Collections.Generic.List<RelayCharacterBorder>>(screen, "characters");
        RelayCharacterBorder third = rows.Single(r => r.Character.ID == 3);
        RelayCharacterBorder second = rows.Single(r => r.Character.ID == 2);
        // Before the change, character 2 is expected to carry the selected icon.
        Assert.True(Game.Field<UISprite>(second, "selectedIcon").enabled);
        // The row's set button is clicked directly rather than through a button purpose.
        Game.Field<UIButton>(third, "setButton").OnClick();

        // After the click, only the new relay row shows as selected and the old row's icon goes
        // off.
        Assert.Equal(3, Game.Manager.CurrentRelayCharacter.ID);
        Assert.True(Game.Field<UISprite>(third, "selectedIcon").enabled);
        Assert.False(Game.Field<UISprite>(second, "selectedIcon").enabled);
    }

    [Fact]
    public void PetListShowsTheOwnedPets()
    {
        Account.SkateBoards[2] = 4;
        Game.Relogin();
        Game.Click(BtnPurposeType.OpenPetUI);

        var rows = Game.UI.SkateboardUI.GetComponentsInChildren<PetUIModel>();
        // The rows follow pet ID order: pet 1 at level 1 and pet 2 at the level of 4 set above.
        Assert.Equal(new[] { "Lv.1", "Lv.4" }, rows.Select(r => r.LevelLabel.text));
        Assert.Equal(new[] { 1, 2 }, rows.Select(r => (int)r.Skateboard.ID));
    }

    [Fact]
    public void EggPurchaseSummonsThenShowsThePet()
    {
        Game.Click(BtnPurposeType.OpenPetShopUI);
        Assert.Equal("+1 gift points", Game.UI.SkateboardShopUI.GetComponent<PetShopUI>().GiftPointLabels[0].text);
        // With a tag, Click searches every purpose holder in the scene, so the tag is what picks
        // this shop group's buy button.
        Game.Click(BtnPurposeType.BuyPet, null, TagConst.SkateboardShopGroup1);
        Game.Yes();
        // Which screen opens depends on whether the summoned pet is new or already owned, so
        // either one ends the wait.
        Game.FramesUntil(() => Game.UI.IsUIShow(UIType.GetNewPetUI) || Game.UI.IsUIShow(UIType.GetUpgradePetUI));

        Assert.Equal(40u, Game.Manager.Jewel);
        Assert.Equal(1u, Game.Manager.GiftPoint);
        GetNetPetUI shown = Game.UI.IsUIShow(UIType.GetNewPetUI) ? Game.UI.GetNewPetUI.GetComponent<GetNetPetUI>() : Game.UI.GetUpgradePetUI.GetComponent<GetUpgradePetUI>();
        // The level the screen shows must match the level the server now holds for that pet.
        Assert.Equal(Account.SkateBoards[shown.Skateboard.ID], shown.Skateboard.Level);
    }

    [Fact]
    public void PetInfoShowsThePetAndLevelsItUp()
    {
        var info = Game.UI.SkateboardInfoUI.GetComponent<PetInfoUI>();
        Game.Click(BtnPurposeType.OpenPetInfoUI, PetRow(1));
        Assert.True(Game.UI.IsUIShow(UIType.SkateboardInfo));
        // Unlike the pet list rows, the info screen's level label shows the bare number.
        Assert.Equal("1", info.LevelLabel.text);

        info.LevelUpButton.OnClick();
        Game.Yes();
        // The level-up goes through the server, so frames run until the label reads the next
        // level.
        Game.FramesUntil(() => info.LevelLabel.text == "2");
        Assert.Equal(Account.GoldCoin, Game.Manager.Money);
    }

    [Fact]
    public void PetWikiListsThePetsAndOpensAnEntry()
    {
        Game.Click(BtnPurposeType.OpenPetWikiUI);
        PetWikiModel[] entries = Game.UI.PetWikiUI.GetComponentsInChildren<PetWikiModel>();
        // The wiki lists its entries in the order Dog, then Cat, and the second entry opens the
        // Cat page.
        Assert.Equal(new[] { "Dog", "Cat" }, entries.Select(e => e.PetNameLabel.text));

        Game.Click(BtnPurposeType.OpenPetInfoFromWikiUI, entries[1]);
        Assert.True(Game.UI.IsUIShow(UIType.PetInfoFromWiki));
        Assert.Equal("Cat", Game.UI.PetInfoFromWikiUI.GetComponent<PetInfoFromWikiUI>().PetNameLabel.text);
    }

    [Fact]
    public void NoticeAndFaqPagesOpenAndUnmadeScreensSaySo()
    {
        var log = new System.IO.StringWriter();
        var console = Console.Out;
        // Opening a web page is written to the console, so the output is captured and restored in
        // finally, even if a click throws.
        Console.SetOut(log);
        try
        {
            Game.Click(BtnPurposeType.OpenGameNoticeWebView);
            Game.Click(BtnPurposeType.OpenGameFAQWebView);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("OpenURL: http://localhost/notice", log.ToString());
        Assert.Contains("OpenURL: http://localhost/faq", log.ToString());

        // The purpose is named as the enum spells it; screens not yet built answer with the
        // "Coming soon!" message.
        Game.Click(BtnPurposeType.Constucting);
        Assert.Equal("Coming soon!", Game.Shared.YesNo.TextLabel.text);
    }
}
