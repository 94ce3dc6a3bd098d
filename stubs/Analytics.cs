// Stand-in for the Unity engine, written for this project: analytics events are recorded and printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>Host-readable: every event sent, in order, with a copy of its data (empty if none).</summary>
        public static readonly List<(string name, Dictionary<string, object> data)> Events = new List<(string, Dictionary<string, object>)>();

        public static void CustomEvent(string customEventName) { CustomEvent(customEventName, null); }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            Events.Add((customEventName, data));
            StringBuilder sb = new StringBuilder("Analytics: ").Append(customEventName);
            foreach (KeyValuePair<string, object> kv in data)
                sb.Append(' ').Append(kv.Key).Append('=').Append(Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
            Console.WriteLine(sb.ToString());
        }
    }
}
