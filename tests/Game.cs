using System;
using System.IO;
using System.Linq;
using System.Threading;
using Cynelor.Store;
using Cynelor.Treenet;
using SpeedRunning.GameServer;
using SpeedRunning.Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, on a fresh engine, and runs its frames.</summary>
public static class Game
{
    /// <summary>The server stand-in, in this process on a free port, with the given settings.</summary>
    public static Server StartServer(Settings settings = null)
    {
        settings = settings ?? new Settings();
        settings.Port = 0;
        var server = new Server(settings);
        server.Start();
        TreenetService.Instance.Port = server.Port;
        return server;
    }

    /// <summary>A fresh start of the game; with keepSavedData, the device keeps what the last start saved.</summary>
    public static void Start(bool keepSavedData = false, Action scene = null)
    {
        StoreEvents.OnMarketPurchase = (product, receipt, token) => { };
        StoreEvents.OnMarketPurchaseCancelled = product => { };
        StoreEvents.OnMarketItemsRefreshFinished = text => { };
        StoreEvents.OnUnexpectedErrorInStore = message => { };
        StoreEvents.OnCynelorStoreInitialized = () => { };
        TreenetService.Instance.DisConnect();
        Environment.SetEnvironmentVariable("SPEEDRUNNING_DATA_PATH", Path.Combine(Path.GetTempPath(), "speedrunning-tests"));
        EngineLoop.Reset();
        if (!keepSavedData)
        {
            PlayerPrefs.DeleteAll();
        }
        StringData.LanguageSettingIndex = 0;
        FirstScene.Build();
        if (scene != null)
        {
            scene();
        }
        Frames(1);
    }

    public static void Frames(int count, float deltaTime = 0.02f)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Step(deltaTime);
        }
    }

    /// <summary>Runs frames, as real time passes, until the condition holds (or fails after 10 s).</summary>
    public static void FramesUntil(Func<bool> condition)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!condition())
        {
            Assert.True(DateTime.Now < end, "timed out");
            Thread.Sleep(2);
            EngineLoop.Step(0.05f);
        }
    }

    /// <summary>Runs frames until the scene has loaded and faded in.</summary>
    public static void UntilScene(string scene)
    {
        var scenes = UnitySingleton<SceneManager>.Instance;
        FramesUntil(() => scenes.CurrentSceneName == scene && scenes.CurrentLoadSceneState == SceneManager.LoadSceneState.Normal);
    }

    /// <summary>The start button's tap: the level loads and its first frame runs.</summary>
    public static void EnterLevel()
    {
        Click(BtnPurposeType.StartRun);
        UntilScene(GameSetting.StartLevelName);
        Frames(1);
    }

    /// <summary>A guest who played before logs in and reaches the main menu.</summary>
    public static void LoginToMenu(Server server)
    {
        Start();
        UI.LoginGUI.GuestLoginOnClick();
        FramesUntil(() => server.Game.Accounts.Count == 1 && PlayerPrefs.GetString("token-access") != "");
        Relogin();
    }

    /// <summary>The game starts again on this device and logs in to the main menu.</summary>
    public static void Relogin(Action scene = null)
    {
        Start(keepSavedData: true, scene: scene);
        UI.LoginGUI.GuestLoginOnClick();
        UntilScene("StartScreen");
        Shared.Closed();
    }

    /// <summary>
    /// Clicks the shown button that carries the purpose, in the row or with the tag, as the scene holds it;
    /// with neither, a button carrying the purpose, as a menu holds it.
    /// </summary>
    public static UIButton Click(BtnPurposeType purpose, Component row = null, string tag = null)
    {
        if (row != null || tag != null)
        {
            var shown = row != null ? row.GetComponentsInChildren<BtnPurposeDataHolder>() : UnityEngine.Object.FindObjectsOfType<BtnPurposeDataHolder>();
            UIButton own = shown.Single(b => b.Purpose == purpose && (tag == null || b.tag == tag)).GetComponent<UIButton>();
            own.OnClick();
            return own;
        }
        var go = new GameObject(purpose.ToString());
        go.AddComponent<BtnPurposeDataHolder>().Purpose = purpose;
        UIButton button = go.GetComponent<UIButton>();
        button.OnClick();
        return button;
    }

    /// <summary>A field of the object, private ones included, as the scene would have set it.</summary>
    public static T Field<T>(object owner, string name)
    {
        for (Type t = owner.GetType(); t != null; t = t.BaseType)
        {
            var field = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
            if (field != null) return (T)field.GetValue(owner);
        }
        throw new ArgumentException(name);
    }

    public static SharedMsgUI Shared
    {
        get { return UnitySingleton<SharedMsgUI>.Instance; }
    }

    /// <summary>Answers the shown two-button question with yes.</summary>
    public static void Yes()
    {
        Assert.True(Shared.YesNo.YesButton.gameObject.activeSelf, "no question shown");
        Shared.YesNo.YesButton.OnClick();
    }

    public static UIManager UI
    {
        get { return UnitySingleton<UIManager>.Instance; }
    }

    public static GameManager Manager
    {
        get { return UnitySingleton<GameManager>.Instance; }
    }
}

/// <summary>A player who has played before, at the main menu, with the server stand-in in this process.</summary>
public abstract class PlayerTest : IDisposable
{
    protected readonly Server server;

    protected PlayerTest()
    {
        server = Game.StartServer();
        Game.LoginToMenu(server);
    }

    public void Dispose()
    {
        server.Dispose();
    }

    protected Account Account
    {
        get { return server.Game.Accounts[0]; }
    }
}
