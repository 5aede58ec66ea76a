// Plain stand-in for the game server: the game's data tables (the same files the client loads), read where it charges a price.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace SpeedRunning.GameServer
{
    public static class Tables
    {
        static readonly Dictionary<string, List<JsonObject>> s_tables = new Dictionary<string, List<JsonObject>>();

        public static List<JsonObject> Rows(string table)
        {
            lock (s_tables)
            {
                if (!s_tables.TryGetValue(table, out List<JsonObject> rows))
                {
                    string path = Path.Combine(AppContext.BaseDirectory, "Json", table + ".json");
                    rows = JsonNode.Parse(File.ReadAllText(path)).AsArray().Select(r => r.AsObject()).ToList();
                    s_tables[table] = rows;
                }
                return rows;
            }
        }

        /// <summary>The first row whose key column holds the key, or null.</summary>
        public static JsonObject Row(string table, string keyColumn, long key)
        {
            return Rows(table).FirstOrDefault(r => (long)r[keyColumn] == key);
        }
    }
}
