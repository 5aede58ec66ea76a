using System;
using System.IO;
using SpeedRunning.Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, on a fresh engine, and runs its frames.</summary>
public static class Game
{
    public static void Start()
    {
        Environment.SetEnvironmentVariable("SPEEDRUNNING_DATA_PATH", Path.Combine(Path.GetTempPath(), "speedrunning-tests"));
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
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

    public static GameManager Manager
    {
        get { return UnitySingleton<GameManager>.Instance; }
    }
}
