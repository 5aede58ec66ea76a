using System;
using System.Linq;
using SpeedRunning.GameServer;
using UnityEngine;
using Xunit;

public class LoginTests : IDisposable
{
    /// <summary>
    /// This field is not readonly, because some tests replace the server partway through.
    /// </summary>
    private Server server;

    public LoginTests()
    {
        server = Game.StartServer();
        Game.Start();
    }

    public void Dispose()
    {
        server.Dispose();
    }

    private static void AtStartScreen()
    {
        Game.UntilScene("StartScreen");
    }

    [Fact]
    public void FirstGuestLoginMakesAnAccountAndStartsTheTutorial()
    {
        Game.UI.LoginGUI.GuestLoginOnClick();
        // A brand-new guest account goes into the tutorial, so reaching it shows that the first
        // login has finished.
        Game.FramesUntil(() => UnitySingleton<TutorialManager>.Instance.IsInTutorial);

        Account account = server.Game.Accounts.Single();
        // The device saves the server's guid and access token, and the client takes its quick ID
        // from the same account.
        Assert.Equal(account.Guid, PlayerPrefs.GetString("token-guest"));
        Assert.Equal(account.AccessToken, PlayerPrefs.GetString("token-access"));
        Assert.Equal(account.QuickId, Game.Manager.PlayerQuickID);
    }

    [Fact]
    public void SecondStartLogsInAsTheSameGuest()
    {
        Game.UI.LoginGUI.GuestLoginOnClick();
        Game.FramesUntil(() => server.Game.Accounts.Count == 1 && PlayerPrefs.GetString("token-guest") != "");
        // The coins are changed on the server after the first login, so reading them back later
        // shows which account the second login used.
        server.Game.Accounts[0].GoldCoin = 4321;

        // keepSavedData keeps the saved guid, so the second guest login reuses it, and the single
        // account on the server confirms this.
        Game.Start(keepSavedData: true);
        Game.UI.LoginGUI.GuestLoginOnClick();
        AtStartScreen();

        Assert.Single(server.Game.Accounts);
        Assert.Equal(4321u, Game.Manager.Money);
        Assert.Equal("StartScreen", UnitySingleton<SceneManager>.Instance.CurrentSceneName);
    }

    [Fact]
    public void UnknownGuidShowsTheMessageAndItsOkLogsInAsANewGuest()
    {
        // The server does not know this guid, so the login shows the message and its OK creates a
        // new guest whose guid replaces the saved one.
        PlayerPrefs.SetString("token-guest", "not-known");
        Game.UI.LoginGUI.GuestLoginOnClick();
        var shared = UnitySingleton<SharedMsgUI>.Instance;
        Game.FramesUntil(() => shared.YesNo.gameObject.activeSelf);
        Assert.Equal(StringIdConst.PreDefinedMsgs[0][6], shared.YesNo.TextLabel.text);

        shared.YesNo.YesOnlyButton.OnClick();
        Game.FramesUntil(() => server.Game.Accounts.Count == 1 && PlayerPrefs.GetString("token-guest") != "");
        Assert.Equal(server.Game.Accounts[0].Guid, PlayerPrefs.GetString("token-guest"));
    }

    [Fact]
    public void FacebookLoginSignsTheAccountInWithAFacebookId()
    {
        Game.UI.LoginGUI.GuestLoginOnClick();
        Game.FramesUntil(() => PlayerPrefs.GetString("token-access") != "");

        Game.Start(keepSavedData: true);
        Game.UI.LoginGUI.FacebookLoginOnClick();
        AtStartScreen();

        Account account = server.Game.Accounts.Single();
        // The Facebook login on a device that already has a guest account leaves a single account,
        // now with a Facebook ID and a fresh access token.
        Assert.NotEqual("", account.FbId);
        Assert.Equal(account.AccessToken, PlayerPrefs.GetString("token-access"));
    }

    [Fact]
    public void TooOldAppGetsItsNotice()
    {
        server.Dispose();
        server = Game.StartServer(new Settings { MinAppVersion = "9.0.0.0" });
        Game.Start();

        Game.UI.LoginGUI.GuestLoginOnClick();
        var shared = UnitySingleton<SharedMsgUI>.Instance;
        Game.FramesUntil(() => shared.YesNo.gameObject.activeSelf);

        Assert.Equal(StringIdConst.PreDefinedMsgs[0][1], shared.YesNo.TextLabel.text);
        Assert.Empty(server.Game.Accounts);
    }

    [Fact]
    public void ExpiredTokenShowsItsNoticeAndReturnsToTheLoginScreen()
    {
        Game.UI.LoginGUI.GuestLoginOnClick();
        Game.FramesUntil(() => PlayerPrefs.GetString("token-access") != "");
        // The token is dated a year back, and the scene change reaches the start screen on the
        // saved token without a login.
        server.Game.Accounts[0].TokenIssued = DateTime.Now.AddYears(-1);
        Game.Start(keepSavedData: true);
        Game.Manager.ChangeToScene("StartScreen");
        AtStartScreen();

        Game.UI.LoginGUI.GuestLoginOnClick();
        var shared = UnitySingleton<SharedMsgUI>.Instance;
        Game.FramesUntil(() => shared.YesNo.gameObject.activeSelf);
        Assert.Equal(StringIdConst.PreDefinedMsgs[0][3], shared.YesNo.TextLabel.text);
        shared.YesNo.YesOnlyButton.OnClick();

        // After the expired-token notice's OK, the game returns to the login screen and clears the
        // saved access token.
        Game.UntilScene("LoginScreen");
        Assert.Equal("", PlayerPrefs.GetString("token-access"));
    }

    [Fact]
    public void WithTheServerDownTheRequestWaitsAndGoesThroughOnceItIsBack()
    {
        // The port is kept because the client still points at it, so the restarted server must
        // listen on the same one.
        int port = server.Port;
        server.Dispose();
        Game.UI.LoginGUI.GuestLoginOnClick();
        var shared = UnitySingleton<SharedMsgUI>.Instance;
        Game.FramesUntil(() => shared.YesNo.gameObject.activeSelf);
        // The failed connection shows this fixed text, compared literally in the default language.
        Assert.Equal("目前無法連線，請稍候再試", shared.YesNo.TextLabel.text);
        Game.Frames(20);

        // One message for the one failed try; its OK tries again.
        server = new Server(new Settings { Port = port });
        server.Start();
        shared.YesNo.YesOnlyButton.OnClick();
        Game.FramesUntil(() => server.Game.Accounts.Count == 1 && PlayerPrefs.GetString("token-guest") != "");
        // Once the retry succeeds, the message dialog is closed.
        Assert.False(shared.YesNo.gameObject.activeSelf);
    }
}

/// <summary>
/// Checks the dispatcher that hands server replies to the game: replies arriving from another
/// thread wait for a frame, and pushed notices are applied without any request being made.
/// </summary>
public class ReplyDispatcherTests : IDisposable
{
    private readonly Server server;

    public ReplyDispatcherTests()
    {
        server = Game.StartServer();
        Game.Start();
    }

    public void Dispose()
    {
        server.Dispose();
    }

    [Fact]
    public void RepliesAreHandledOnlyWhenAFrameRuns()
    {
        var dispatcher = UnitySingleton<ReplyDispatcher>.Instance;
        // An empty guid and access token with the app's own version make the server create a new
        // guest, and its reply is taken directly from the server's handler.
        var param = new System.Text.Json.Nodes.JsonObject { ["guid"] = "", ["access"] = "", ["aver"] = GLOBALCONST.APP_VERSION };
        string reply = server.Game.Handle("login", param).Single().ToJsonString();
        dispatcher.Await("login");
        // The reply is delivered from a separate thread, as the network would deliver it, and the
        // thread is joined so delivery has finished before the check below.
        var network = new System.Threading.Thread(() => dispatcher.GetReceiveEvent(null, 6, System.Text.Encoding.UTF8.GetBytes(reply)));
        network.Start();
        network.Join();
        // Until a frame runs, the reply is held and no guid has been saved.
        Assert.Equal("", PlayerPrefs.GetString("token-guest"));

        Game.Frames(1);
        Assert.Equal(server.Game.Accounts[0].Guid, PlayerPrefs.GetString("token-guest"));
    }

    [Fact]
    public void PushedNoticesGoToTheirOwnResultAndAnswerNoRequest()
    {
        // The friends payload is itself a JSON string inside the notice, holding one friend with a
        // score of 70.
        var notice = "{\"function\":\"friendscore\",\"friends\":\"{\\\"fb9\\\":{\\\"score\\\":70,\\\"lastusecharacter\\\":2}}\"}";
        // No Await was made for this function, yet the notice is still applied to the rank data
        // when the frame runs.
        UnitySingleton<ReplyDispatcher>.Instance.GetReceiveEvent(null, 6, System.Text.Encoding.UTF8.GetBytes(notice));
        Game.Frames(1);

        RankData friend = Game.Manager.GetRankData().Single();
        Assert.Equal("fb9", friend.Fbid);
        Assert.Equal(70u, friend.Score);
        // Reading a key the JSON does not contain gives null rather than throwing.
        Assert.Null(new JsonHelper(MiniJSON.Json.Deserialize(notice))["missing"]);
    }
}
