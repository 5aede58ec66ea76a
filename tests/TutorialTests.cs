/*
 * Each test starts a fresh game server and a guest session that the constructor places in the
 * tutorial level, and the server is disposed after the test. The tests drive the tutorial through
 * the TutorialManager singleton. They check its step names, the pause UI and time scale, and the
 * tutorial_done preference, in flows that run through the dialogue, a restart from the menu,
 * leaving mid-tutorial and finishing it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SpeedRunning.GameServer;
using UnityEngine;
using Xunit;

public class TutorialTests : IDisposable
{
    private readonly Server server;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test begins once the guest login has
    /// reached the tutorial level and one more frame has passed.
    /// </summary>
    public TutorialTests()
    {
        server = Game.StartServer();
        Game.Start();
        Game.UI.LoginGUI.GuestLoginOnClick();
        Game.UntilScene(Tutorial.TutorialLevel);
        Game.Frames(1);
    }

    /// <summary>
    /// Runs after each test and releases the server started in the constructor.
    /// </summary>
    public void Dispose()
    {
        server.Dispose();
    }

    /// <summary>
    /// Read on every access rather than stored, so tests see whichever instance the singleton holds
    /// at that moment.
    /// </summary>
    private static TutorialManager Manager
    {
        get { return UnitySingleton<TutorialManager>.Instance; }
    }


    private static class Tutorial
    {
        public const string TutorialLevel = "level_guide_1_1";
    }

    [Fact]
    public void NewGuestStartsTheTutorialInItsLevelWithARunner()
    {
        var errors = new List<string>();
        // Collects errors logged during the 20 frames; the handler is detached before asserting so
        // it does not outlive this test.
        Debug.ErrorLogged += errors.Add;
        Game.Frames(20);
        Debug.ErrorLogged -= errors.Add;
        Assert.Empty(errors);
        Assert.True(Manager.IsInTutorial);
        Assert.Equal("TutorialStep_1", Manager.CurrentState.StateName);
        Assert.True(Game.Manager.MainLevelControl.PlayerControl);
    }

    [Fact]
    public void SkipButtonAdvancesADialogueOnlyOnceEnabled()
    {
        // Grounding the runner moves the tutorial from step 1 to step 2.
        Game.Manager.MainLevelControl.PlayerControl.JustGround();
        Assert.Equal("TutorialStep_2", Manager.CurrentState.StateName);
        var skip = Game.Field<UIButton>(Game.UI.TutorialDialogueUI, "skipButton");

        // This click comes before the button is enabled, so the step must stay at 2.
        skip.OnClick();
        Assert.Equal("TutorialStep_2", Manager.CurrentState.StateName);
        Game.Frames(25, 0.05f);
        skip.OnClick();
        Assert.Equal("TutorialStep_3", Manager.CurrentState.StateName);
    }

    [Fact]
    public void StartTutorialButtonStartsItAgainFromTheMenu()
    {
        // After relogging in the tutorial is not active, so only the menu button brings it back.
        Game.Relogin();
        Assert.False(Manager.IsInTutorial);

        Game.Click(BtnPurposeType.StartTutorial);
        Game.UntilScene(Tutorial.TutorialLevel);
        Assert.True(Manager.IsInTutorial);
        Assert.Equal("TutorialStep_1", Manager.CurrentState.StateName);
    }

    [Fact]
    public void PauseThenLeaveEndsItAndReturnsToTheMenu()
    {
        // After both pause calls the time scale must be 0 and the pause UI shown.
        Manager.PauseTime();
        Manager.PauseButtonClick();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Game.Field<GameObject>(Manager, "pauseUI").activeSelf);

        Manager.LeaveButtonClick();
        Game.Yes();
        Game.UntilScene("StartScreen");

        Assert.False(Manager.IsInTutorial);
        Assert.Equal(1f, Time.timeScale);
        // Calling ResumeTime after leaving must leave the scale at 1.
        Manager.ResumeTime();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("tutorial_done"));
    }

    [Fact]
    public void EachStepEntersAndExitsInOrderToTheEnd()
    {
        // The list starts with step 1 and 29 NextStep calls add 29 more, so seen[29] is the last
        // entry; a set count of 30 shows that no step name repeats.
        var seen = new List<string> { Manager.CurrentState.StateName };
        for (int step = 2; step <= 30; step++)
        {
            Manager.NextStep();
            seen.Add(Manager.CurrentState.StateName);
            Game.Frames(1);
        }
        Assert.Equal("TutorialStep_30", seen[29]);
        Assert.Equal(30, new HashSet<string>(seen).Count);

        // Finishing returns to the start screen with tutorial_done set to 1 and time scale
        // restored.
        Game.UntilScene("StartScreen");
        Assert.False(Manager.IsInTutorial);
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial_done"));
        Assert.Equal(1f, Time.timeScale);
    }
}
