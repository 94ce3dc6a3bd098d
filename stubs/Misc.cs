// Stand-in for the Unity engine, written for this project: Debug, Gizmos, Application, PlayerPrefs, Space and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
    }

    /// <summary>Editor drawing: does nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    /// <summary>
    /// This enum has only some of Unity's SystemLanguage members, so its members' numeric values
    /// differ from Unity's as well.
    /// </summary>
    public enum SystemLanguage
    {
        Chinese, ChineseSimplified, ChineseTraditional, Danish, English, Finnish, French, German, Italian,
        Japanese, Korean, Norwegian, Portuguese, Russian, Spanish, Swedish
    }

    public static class Application
    {
        /// <summary>
        /// This stub always returns false, unlike Unity, where isEditor is true while running
        /// inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        /// <summary>Host-settable.</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
    }

    /// <summary>In memory; the host loads and saves them with LoadFile and SaveFile.</summary>
    public static class PlayerPrefs
    {
        // Values are int or string.
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { s_Values[key] = value ?? ""; }

        /// <summary>Host-facing: the keys, sorted.</summary>
        public static IEnumerable<string> Keys { get { return s_Values.Keys.OrderBy(k => k, StringComparer.Ordinal).ToArray(); } }

        /// <summary>Host-facing: (key, value) pairs sorted by key; a value is an int or a string.</summary>
        public static IEnumerable<KeyValuePair<string, object>> Entries
        {
            get { return s_Values.OrderBy(kv => kv.Key, StringComparer.Ordinal).ToArray(); }
        }

        /// <summary>Host-facing: replaces every pref with those in the file (none if it does not exist).
        /// One pref a line: "i", tab, key, tab, value for an int, or "s" for a string; backslash, tab,
        /// newline and carriage return are escaped as \\ \t \n \r.</summary>
        public static void LoadFile(string path)
        {
            s_Values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] f = line.Split('\t');
                if (f.Length != 3) continue;
                string key = Unescape(f[1]), value = Unescape(f[2]);
                if (f[0] == "i" && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) s_Values[key] = i;
                else if (f[0] == "s") s_Values[key] = value;
            }
        }

        /// <summary>Host-facing: writes every pref in the format LoadFile reads.</summary>
        public static void SaveFile(string path)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Entries)
            {
                bool isInt = kv.Value is int;
                string value = isInt ? ((int)kv.Value).ToString(CultureInfo.InvariantCulture) : (string)kv.Value;
                sb.Append(isInt ? "i" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }

    public enum Space { World, Self }

    // ---- attributes (no effect here) ----

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public readonly Type requiredComponent; public RequireComponent(Type requiredComponent) { this.requiredComponent = requiredComponent; } }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ContextMenu : Attribute { public readonly string menuItem; public ContextMenu(string itemName) { menuItem = itemName; } }
}
