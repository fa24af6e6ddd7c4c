using System;
using System.Collections.Generic;
using Planet.Enums;
using UnityEngine;

namespace Planet.Tools
{
    /// <summary>
    /// Looks texts up by key in named sheets of the current language. A sheet is the text
    /// resource "Languages/CODE/Sheet", one "key=text" a line. A sheet is read once, at its
    /// first use in a language.
    /// </summary>
    public static class LanguageWrapper
    {
        private static readonly Dictionary<string, Dictionary<string, string>> Sheets =
            new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Whether the sheet of the current language has a text for the key.
        /// </summary>
        public static bool Exist(string key, string sheetTitle)
        {
            string value;
            return TryGet(key, out value, sheetTitle);
        }

        /// <summary>
        /// The text of the key, or the key itself when the sheet has no such text.
        /// </summary>
        public static string Get(string key, string sheetTitle)
        {
            string value;
            return TryGet(key, out value, sheetTitle) ? value : key;
        }

        /// <summary>
        /// Without a sheet title the key is looked for in every sheet read so far.
        /// </summary>
        public static bool TryGet(string key, out string value, string sheetTitle = null)
        {
            LanguageCode language = Language.CurrentLanguage();
            lock (Sheets)
            {
                if (sheetTitle != null)
                {
                    return GetSheet(language, sheetTitle).TryGetValue(key, out value);
                }
                string prefix = language + "/";
                foreach (KeyValuePair<string, Dictionary<string, string>> sheet in Sheets)
                {
                    if (sheet.Key.StartsWith(prefix, StringComparison.Ordinal) && sheet.Value.TryGetValue(key, out value))
                    {
                        return true;
                    }
                }
            }
            value = null;
            return false;
        }

        private static Dictionary<string, string> GetSheet(LanguageCode language, string sheetTitle)
        {
            string path = language + "/" + sheetTitle;
            Dictionary<string, string> sheet;
            if (Sheets.TryGetValue(path, out sheet))
            {
                return sheet;
            }
            sheet = new Dictionary<string, string>();
            var asset = Resources.Load<TextAsset>("Languages/" + path);
            if (asset != null)
            {
                foreach (string line in asset.text.Split('\n'))
                {
                    int separator = line.IndexOf('=');
                    if (separator > 0)
                    {
                        sheet[line.Substring(0, separator)] = line.Substring(separator + 1).TrimEnd('\r').Replace("\\n", "\n");
                    }
                }
            }
            Sheets.Add(path, sheet);
            return sheet;
        }
    }
}
