using System;
using System.IO;
using System.Threading;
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
    public static void Start(bool keepSavedData = false)
    {
        TreenetService.Instance.DisConnect();
        Environment.SetEnvironmentVariable("SPEEDRUNNING_DATA_PATH", Path.Combine(Path.GetTempPath(), "speedrunning-tests"));
        EngineLoop.Reset();
        if (!keepSavedData)
        {
            PlayerPrefs.DeleteAll();
        }
        StringData.LanguageSettingIndex = 0;
        FirstScene.Build();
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

    public static UIManager UI
    {
        get { return UnitySingleton<UIManager>.Instance; }
    }

    public static GameManager Manager
    {
        get { return UnitySingleton<GameManager>.Instance; }
    }
}
