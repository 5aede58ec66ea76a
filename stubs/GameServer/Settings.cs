// Plain stand-in for the game server: its settings, from environment variables.
using System;

namespace SpeedRunning.GameServer
{
    public class Settings
    {
        /// <summary>SPEEDRUNNING_SERVER_PORT; 0 takes a free port.</summary>
        public int Port = 9300;

        /// <summary>SPEEDRUNNING_SERVER_APP_VERSION: clients older than this get the "app too old" notice.</summary>
        public string MinAppVersion = "2.47.0.0";

        /// <summary>SPEEDRUNNING_SERVER_TOKEN_LIFETIME, in seconds: an older access token has expired.</summary>
        public double TokenLifetimeSeconds = 7 * 24 * 3600;

        public static Settings FromEnvironment()
        {
            var settings = new Settings();
            int port;
            if (int.TryParse(Environment.GetEnvironmentVariable("SPEEDRUNNING_SERVER_PORT"), out port)) settings.Port = port;
            settings.MinAppVersion = Environment.GetEnvironmentVariable("SPEEDRUNNING_SERVER_APP_VERSION") ?? settings.MinAppVersion;
            double lifetime;
            if (double.TryParse(Environment.GetEnvironmentVariable("SPEEDRUNNING_SERVER_TOKEN_LIFETIME"), out lifetime)) settings.TokenLifetimeSeconds = lifetime;
            return settings;
        }
    }
}
