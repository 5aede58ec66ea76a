/*
 * Drives the mail, gift, invite and friend-ranking features end to end against an in-process game
 * server. The MailTests constructor starts that server and then signs in three Facebook accounts
 * with scores 500, 100 and 0. The player account is created last, so the client stays signed in as
 * the player. MailFrom writes mail into the player's server-side mailbox and then relogs so the
 * client loads it. The tests then press buttons, call ServerRequest directly and wait for frames
 * before they check both the server accounts and Game.Manager. MailRuleTests only starts the game
 * and checks client-side mail rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SpeedRunning.GameServer;
using UnityEngine;
using Xunit;

public class MailTests : IDisposable
{
    /// <summary>
    /// Owns the in-process server that every account and request in these tests goes through.
    /// Dispose shuts it down after each test.
    /// </summary>
    private readonly Server server;
    /// <summary>
    /// Highest score (500), so it ranks first in the ranking tests.
    /// </summary>
    private readonly Account friend;
    private readonly Account other;
    /// <summary>
    /// The account the client is left signed in as. It is created last in the constructor for that
    /// reason.
    /// </summary>
    private readonly Account player;

    public MailTests()
    {
        server = Game.StartServer();
        // The order matters: each FacebookAccount call restarts the game, so the last call decides
        // which account stays signed in.
        friend = FacebookAccount(500);
        other = FacebookAccount(100);
        player = FacebookAccount(0);
    }

    public void Dispose()
    {
        server.Dispose();
    }

    /// <summary>A new device's guest signs in to Facebook and reaches the menu.</summary>
    private Account FacebookAccount(uint score)
    {
        // Opens with a fresh start so the guest login creates a brand-new server account.
        Game.Start();
        Game.UI.LoginGUI.GuestLoginOnClick();
        // Waits until the client has saved an access token, which shows that the guest login reply
        // has arrived.
        Game.FramesUntil(() => PlayerPrefs.GetString("token-access") != "");
        // The account just created is the newest entry in the server's list.
        Account account = server.Game.Accounts.Last();
        // Sets the score on the server before the Facebook login, so the client loads it in that
        // login's reply.
        account.Score = score;
        // Restarts but keeps the saved token, so the Facebook login is tied to the same guest
        // account.
        Game.Start(keepSavedData: true);
        Game.UI.LoginGUI.FacebookLoginOnClick();
        Game.UntilScene("StartScreen");
        // Closes whatever shared dialog opened on arrival, so the next account's login or the test
        // starts from a bare menu.
        Game.Shared.Closed();
        return account;
    }

    private void MailFrom(params Account[] senders)
    {
        foreach (Account sender in senders)
        {
            // Keyed by sender, so passing one sender twice overwrites that sender's mail. Each
            // mail is valid for one day and carries 1 AP and 5 gift points.
            player.MailBox[sender.FbId] = new Mail { Sender = sender.FbId, Ap = 1, GiftPoints = 5, ValidDate = DateTime.UtcNow.AddDays(1) };
        }
        // The client reads the mailbox only at login, so the new mail is visible in Game.Manager
        // only after this relogin.
        Game.Relogin();
    }

    private static MainUI Menu
    {
        get { return Game.UI.MainUI.GetComponent<MainUI>(); }
    }


    [Fact]
    public void OneMailIsClaimedWithOrWithoutAGiftSentBack()
    {
        MailFrom(friend, other);
        var request = UnitySingleton<ServerRequest>.Instance;

        MailData fromFriend = Game.Manager.MailBox[friend.FbId];
        request.ReceiveMail(fromFriend);
        // Answering yes claims the mail and also sends a gift back. So the friend's mailbox gains
        // mail from the player, the other account's mailbox stays empty, and a send mark for the
        // friend is set in the future.
        Game.Yes();
        Game.FramesUntil(() => fromFriend.delete);
        Assert.True(other.MailBox.Count == 0 && friend.MailBox.ContainsKey(player.FbId));
        Assert.True(Game.Manager.MailSendMark[friend.FbId] > DateTime.UtcNow);

        MailData fromOther = Game.Manager.MailBox[other.FbId];
        request.ReceiveMail(fromOther);
        // Answering no claims the mail without a gift, so the other account still has no mail
        // afterwards.
        Game.Shared.YesNo.NoButton.OnClick();
        Game.FramesUntil(() => fromOther.delete);
        Assert.Empty(other.MailBox);
        // Expected gift points after the two claims, one of which also sent a gift back.
        Assert.Equal(10u + 10u, Game.Manager.GiftPoint);
    }

    [Fact]
    public void AllMailIsClaimedAndTheBadgeClears()
    {
        MailFrom(friend, other);
        // The mail badge is lit right after the relogin that delivered the mail.
        Assert.True(Game.Field<UISprite>(Menu, "NewMailNotice").enabled);
        player.Ap = 2;
        // Puts the account below full AP, so the AP carried by the mail can be added on top.
        player.ApFullTime = DateTime.Now.AddMinutes(20);

        Game.Click(BtnPurposeType.ReceiverAllMail);
        Game.FramesUntil(() => Game.Manager.GiftPoint == 10);

        // 2 AP on the account plus 1 AP from each of the two mails gives 4.
        Assert.Equal(4, Game.Manager.Ap);
        Assert.False(Game.Manager.HasNewMail);
        Assert.False(Game.Field<UISprite>(Menu, "NewMailNotice").enabled);
    }

    [Fact]
    public void AGiftMailGoesToAFriend()
    {
        // Sends without any mail to reply to. The send mark for the friend shows that the reply
        // has been applied.
        UnitySingleton<ServerRequest>.Instance.SendMail(friend.FbId);
        Game.FramesUntil(() => Game.Manager.MailSendMark.ContainsKey(friend.FbId));

        Assert.Equal(10u, Game.Manager.GiftPoint);
        // The friend's mailbox now holds mail keyed by the player's id, carrying 1 AP.
        Assert.Equal(1, friend.MailBox[player.FbId].Ap);
    }

    /// <summary>The invite screen's shown rows, opened by its button.</summary>
    private static FriendInviteDisplayer[] InviteRows()
    {
        // Clicks the menu button that opens the invite screen. The rows are read right after the
        // click, with no frames waited.
        Game.Click(BtnPurposeType.OpenInviteFriendsUI);
        return Game.UI.InviteFriendUI.GetComponentsInChildren<FriendInviteDisplayer>();
    }

    [Fact]
    public void TheInviteScreenListsTheFacebookFriendsAndAnInviteDisablesTheButtonForGood()
    {
        // The friend list is taken from this variable as comma-separated id=name pairs. It is
        // cleared again near the end of the test.
        Environment.SetEnvironmentVariable("SPEEDRUNNING_FACEBOOK_FRIENDS", "fb-amy=Amy, fb-ben=Ben");
        FriendInviteDisplayer[] rows = InviteRows();
        // Rows follow the order of the variable's pairs.
        Assert.Equal(new[] { "Amy", "Ben" }, rows.Select(r => Game.Field<UILabel>(r, "nameLabel").text));
        var invite = Game.Field<UIButton>(rows[1], "inviteButton");

        invite.OnClick();
        // Disabling the button is the first visible sign that the invite reply has arrived.
        Game.FramesUntil(() => !invite.isEnabled);

        Assert.Equal(new[] { "fb-ben" }, player.InvitedFriends);
        Game.FramesUntil(() => UnityEngine.Object.FindObjectOfType<RewardNotifyUI>() != null);
        // The invite reward is announced by a reward notice for one AP.
        Assert.Equal("AP X 1", UnityEngine.Object.FindObjectOfType<RewardNotifyUI>().TextLabel.text);

        Game.Relogin();
        rows = InviteRows();
        // After a fresh login, only Ben's button stays disabled, so the invited list is kept on
        // the server.
        Assert.Equal(new[] { true, false }, rows.Select(r => Game.Field<UIButton>(r, "inviteButton").isEnabled));
        Environment.SetEnvironmentVariable("SPEEDRUNNING_FACEBOOK_FRIENDS", null);

        // A reply whose invited list is empty still applies the claimed rewards.
        new InviteFriendResult().ProcessResult(new JsonHelper(MiniJSON.Json.Deserialize("{\"invitedfriendslist\":\"[]\",\"rewardgot\":2}")));
        Assert.Equal((byte)2, Game.Manager.GetPlayerDataValue("InviteReward"));
    }

    [Fact]
    public void RankingListsFriendsByScoreAndARunThatPassesOneShowsTheBadge()
    {
        List<RankData> ranks = Game.Manager.GetRankData();
        // Sorted by score: 500, 100, 0.
        Assert.Equal(new[] { friend.FbId, other.FbId, player.FbId }, ranks.Select(r => r.Fbid));
        Assert.Equal(new uint[] { 1, 2, 3 }, ranks.Select(r => r.Rank));
        var rows = Game.Field<FriendRankDisplayer[]>(Menu, "FriendDisplayer");
        Assert.Equal("500", Game.Field<UILabel>(rows[0], "scoreLabel").text);

        // A finished run of 300 is read from these saved values when the level-complete screen is
        // shown.
        PlayerPrefs.SetString("player-score", "300");
        PlayerPrefs.SetString("player-gainedexp", "0");
        PlayerPrefs.SetString("player-collectedcoins", "0");
        Game.UI.ShowUI(UIType.LevelComplete);
        var complete = Game.UI.LevelCompleteUI.GetComponent<LevelCompleteUI>();
        // 300 passes the other account's 100, so the new-rank marker shows and the new rank is 2.
        Assert.True(Game.Field<GameObject>(complete, "NewRankGoParent").activeSelf);
        Assert.Equal("2", Game.Field<UILabel>(complete, "RankLabel").text);
    }

    [Fact]
    public void ThePlayersOwnEntryTakesTheNewScoreAndGivesTheOldRank()
    {
        // Changes only the player's score on the client. UpdateMyRank then re-sorts the cached
        // list.
        Game.Manager.UpdatePlayerData(new Dictionary<string, object> { { "Score", 300L } });
        Game.Manager.UpdateMyRank();

        List<RankData> ranks = Game.Manager.GetRankData();
        // At 300, the player now sits between the friend (500) and the other account (100).
        Assert.Equal(new[] { friend.FbId, player.FbId, other.FbId }, ranks.Select(r => r.Fbid));
        Assert.Equal(300u, ranks[1].Score);
        // A score of 700 would pass everyone. OldRank still reports the player's current rank, 2.
        Assert.Equal(2u, Game.Manager.CheckPlayerRank(700).OldRank);
    }

    [Fact]
    public void InARunTheNextFriendIsTheOneJustAboveTheScoreAndNeverThePlayer()
    {
        // The player's stored best (300) is set so the test can show it is never picked as the
        // next target.
        player.Score = 300;
        Game.Relogin();
        Game.EnterLevel();
        var hud = Game.UI.LevelUI.GetComponent<LevelUIControl>();
        var gap = Game.Field<UILabel>(hud, "nextRankScoreGapLabel");
        // At run score 0, the nearest friend above is the other account: 100 - 0 = 100.
        Assert.Equal("100", gap.text);

        Game.Manager.MainLevelControl.CurrentScore = 50;
        Assert.Equal("50", gap.text);
        // The rank shown is that of the friend being chased, here the other account at rank 2.
        Assert.Equal("2", Game.Field<UILabel>(hud, "nextRankPlayerRank").text);

        Game.Manager.MainLevelControl.CurrentScore = 150;
        // Once 150 passes 100, the target becomes the friend: 500 - 150 = 350, at rank 1.
        Assert.Equal("350", gap.text);
        Assert.Equal("1", Game.Field<UILabel>(hud, "nextRankPlayerRank").text);

        // The runner covers two units: the distance score reaches the HUD.
        Game.Manager.MainLevelControl.Player.transform.position += new Vector3(2f, 0f, 0f);
        Game.Frames(1);
        // The score is read after one frame. It goes from 150 to 208.
        Assert.Equal(208u, Game.Manager.MainLevelControl.CurrentScore);
        // The gap follows the live score: 500 - 208 = 292.
        Assert.Equal((500 - Game.Manager.MainLevelControl.CurrentScore).ToString(), gap.text);
    }
}

/// <summary>
/// Starts only the client, with no server, to check mail rules that need no reply.
/// </summary>
public class MailRuleTests
{
    public MailRuleTests()
    {
        Game.Start();
    }

    [Fact]
    public void MailIsGoneOnceDeletedOrExpired()
    {
        // A mail counts as gone once its valid date has passed or its delete flag is set.
        Assert.False(new MailData { valid_date = DateTime.UtcNow.AddMinutes(1) }.IsDelete());
        Assert.True(new MailData { valid_date = DateTime.UtcNow.AddMinutes(-1) }.IsDelete());
        Assert.True(new MailData { valid_date = DateTime.UtcNow.AddMinutes(1), delete = true }.IsDelete());
    }

    [Fact]
    public void TwoMailsFromOneSenderKeepOneAndTheRestOfTheUpdateApplies()
    {
        // Builds a minimal mail entry with an ISO 8601 ("o") valid date one day ahead.
        Func<string, object> mail = sender => new Dictionary<string, object> { { "sender_fbid", sender }, { "valid_date", DateTime.UtcNow.AddDays(1).ToString("o") } };
        Game.Manager.UpdatePlayerData(new Dictionary<string, object>
        {
            { "MailBox", new List<object> { mail("fb1"), mail("fb1"), mail("fb2") } },
            { "GoldCoin", 7L },
        });

        // The duplicate mail from fb1 is dropped instead of failing the whole update, so only one
        // entry per sender remains.
        Assert.Equal(new[] { "fb1", "fb2" }, Game.Manager.MailBox.Keys);
        // The gold coin field in the same update is still applied.
        Assert.Equal(7u, Game.Manager.Money);
    }

    [Fact]
    public void WhileASendMarkHoldsTheMailIsClaimedWithoutAsking()
    {
        // A send mark that is still in the future means a gift was already sent back, so the mail
        // is claimed without asking.
        Game.Manager.MailSendMark["fb1"] = DateTime.UtcNow.AddHours(1);
        UnitySingleton<ServerRequest>.Instance.ReceiveMail(new MailData { sender_fbid = "fb1" });
        Assert.False(Game.Shared.YesNo.gameObject.activeSelf);

        // Once the mark has expired, the yes/no dialog asks again whether to send a gift back.
        Game.Manager.MailSendMark["fb1"] = DateTime.UtcNow.AddHours(-1);
        UnitySingleton<ServerRequest>.Instance.ReceiveMail(new MailData { sender_fbid = "fb1" });
        Assert.True(Game.Shared.YesNo.NoButton.gameObject.activeSelf);
    }
}
