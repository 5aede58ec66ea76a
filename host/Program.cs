/*
 * Runs the game's frames outside the editor: it builds the first scene, then steps the engine loop
 * about every 16 ms with the real seconds elapsed since the previous step, until Ctrl+C clears the
 * running flag, and finally saves PlayerPrefs.
 */
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace SpeedRunning.Host
{
    /// <summary>Plays Unity's part: builds the first scene, then runs frames in real time until stopped (Ctrl+C).</summary>
    public static class Program
    {
        public static void Main()
        {
            bool running = true;
            Console.CancelKeyPress += (s, e) =>
            {
                // Cancelling the event keeps the process alive, so the loop can end normally and
                // PlayerPrefs.Save still runs.
                e.Cancel = true;
                running = false;
            };
            EngineLoop.SceneLoaded += name => Console.WriteLine("Scene loaded: " + name);
            FirstScene.Build();
            Console.WriteLine("Started; Ctrl+C stops.");

            var clock = Stopwatch.StartNew();
            double last = 0;
            while (running)
            {
                double now = clock.Elapsed.TotalSeconds;
                EngineLoop.Step((float)(now - last));
                last = now;
                Thread.Sleep(16);
            }
            PlayerPrefs.Save();
        }
    }
}
