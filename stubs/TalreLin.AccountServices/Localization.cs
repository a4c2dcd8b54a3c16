// Stands in for the maker's legacy string table (TalreLin.AccountServices.Localization): "key=text" lines of Resources/LegacyStrings.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TalreLin.AccountServices.Localization
{
    public static class LegacyLocalizationManager
    {
        static Dictionary<string, string> strings;

        /// <summary>An unknown key reads as itself.</summary>
        public static string Get(string key)
        {
            strings = strings ?? File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "LegacyStrings.txt"))
                .Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
            return strings.TryGetValue(key, out string text) ? text : key;
        }
    }
}
