// Plain stand-in for the game server: the console start.
using System;
using System.Threading;

namespace SpeedRunning.GameServer
{
    public static class Program
    {
        public static void Main()
        {
            var settings = Settings.FromEnvironment();
            using (var server = new Server(settings))
            {
                server.Start();
                Console.WriteLine("Game server stand-in on 127.0.0.1:" + server.Port + "; Ctrl+C stops.");
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                stop.Wait();
            }
        }
    }
}
