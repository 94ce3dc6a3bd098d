using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: registers the scenes and assets, loads the boot scene and runs the commands read from a
/// script file or standard input, one a line.
/// </summary>
public static class Program
{
    public const string BootScene = "LoadCompany";
    static string s_prefsFile;

    public static int Main(string[] args)
    {
        // Parsing of "--seed" and of command text then reads numbers the same way on every
        // machine, whatever its locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string script = null;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                // "--prefs", "--lang" and "--seed" take the next argument; given as the last
                // argument they throw before anything runs.
                case "--prefs": s_prefsFile = args[++i]; break;
                case "--lang": Application.systemLanguage = Language(args[++i]); break;
                case "--seed": UnityEngine.Random.InitState(int.Parse(args[++i])); break;
                case "--tutorial": Scenes.Tutorial = true; break;
                // Any other argument is the script path; with several, the last one wins.
                default: script = args[i]; break;
            }
        }
        // The prefs file is only read when it exists.
        if (s_prefsFile != null && File.Exists(s_prefsFile)) PlayerPrefs.LoadFile(s_prefsFile);
        Engine.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        Scenes.Register();
        // The boot scene is loaded only when it has been registered.
        if (Engine.HasScene(BootScene)) Engine.LoadSceneNow(BootScene);

        TextReader input = script == null ? Console.In : new StreamReader(script);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and "#" lines are skipped without being echoed.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // Only format, index and argument errors are reported and skipped; any other exception
            // ends the run.
            try { Commands.Run(line); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("Bad command: " + line);
            }
            // Prefs are saved after every command, failed ones included.
            SavePrefs();
        }
        return 0;
    }

    public static void SavePrefs() { if (s_prefsFile != null) PlayerPrefs.SaveFile(s_prefsFile); }

    static SystemLanguage Language(string code)
    {
        // Case-insensitive; every unlisted code, "en" among them, gives English.
        switch (code.ToLowerInvariant())
        {
            case "es": return SystemLanguage.Spanish;
            case "fr": return SystemLanguage.French;
            case "de": return SystemLanguage.German;
            case "it": return SystemLanguage.Italian;
            case "pt": return SystemLanguage.Portuguese;
            case "ru": return SystemLanguage.Russian;
            case "zh": return SystemLanguage.Chinese;
            case "ja": return SystemLanguage.Japanese;
            case "ko": return SystemLanguage.Korean;
            case "da": return SystemLanguage.Danish;
            case "fi": return SystemLanguage.Finnish;
            case "no": return SystemLanguage.Norwegian;
            case "sv": return SystemLanguage.Swedish;
            default: return SystemLanguage.English;
        }
    }
}
