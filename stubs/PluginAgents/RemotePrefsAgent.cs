// Stand-in for the publisher's plugin SDK agent for cloud-saved prefs; not its code. Kept in memory.
using System.Collections.Generic;
using UnityEngine;

namespace PluginAgents
{
    public static class RemotePrefsAgent
    {
        private static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();

        static RemotePrefsAgent()
        {
            Host.Resetting += prefs.Clear;
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return prefs.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }
    }
}
