// Part of the UnityEngine stand-in (Unity is the host and is not rebuilt): Application, SystemLanguage and Debug.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>Languages (only those the stand-in tells apart).</summary>
    public enum SystemLanguage
    {
        English,
        Russian,
        Unknown,
    }

    public static class Application
    {
        /// <summary>The environment variable that names the save folder.</summary>
        private const string SaveDirVariable = "GAME_SAVE_DIR";

        /// <summary>The folder named by GAME_SAVE_DIR (or "save" under the current folder), made if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable(SaveDirVariable);
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>The machine's UI language; the invariant culture counts as English.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string cultureName = CultureInfo.CurrentUICulture.Name;
                int dash = cultureName.IndexOf('-');
                string lang = (dash < 0 ? cultureName : cultureName.Substring(0, dash)).ToLowerInvariant();
                switch (lang)
                {
                    case "":
                    case "en":
                        return SystemLanguage.English;
                    case "ru":
                        return SystemLanguage.Russian;
                    default:
                        return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>Opens nothing: prints "OpenURL: url" on standard output.</summary>
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL: " + url);
        }

        /// <summary>Ends the run with exit code 0.</summary>
        public static void Quit()
        {
            Console.Out.Flush();
            Console.Error.Flush();
            Environment.Exit(0);
        }
    }

    public static class Debug
    {
        /// <summary>Writes the message to standard error, as Unity's console.</summary>
        public static void Log(object message)
        {
            Console.Error.WriteLine(message == null ? "Null" : message.ToString());
        }
    }
}
