// Stand-in for Facebook's friend list: the device player's Facebook friends come from the SPEEDRUNNING_FACEBOOK_FRIENDS setting.
using System;
using System.Collections.Generic;

namespace Facebook
{
    public static class FacebookFriends
    {
        /// <summary>The friends' ids and names, from "fbid=name" pairs separated by commas; none when the setting is empty.</summary>
        public static List<KeyValuePair<string, string>> Get()
        {
            var friends = new List<KeyValuePair<string, string>>();
            string setting = Environment.GetEnvironmentVariable("SPEEDRUNNING_FACEBOOK_FRIENDS") ?? "";
            foreach (string pair in setting.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                string[] idName = pair.Split('=', 2);
                friends.Add(new KeyValuePair<string, string>(idName[0], idName.Length > 1 ? idName[1] : ""));
            }
            return friends;
        }
    }
}
