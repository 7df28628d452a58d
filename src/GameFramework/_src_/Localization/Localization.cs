using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameFramework.Localization
{
    /// <summary>
    /// Loads the text table of a language into the localization table of the UI (NGUI's Localization),
    /// the one table every text of the game is read from.
    /// </summary>
    public class Localization
    {
        private static Localization _instance;

        public static Localization instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Localization();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Replaces the texts of the table with the ones of the asset: one "Key = Text" per line,
        /// empty lines and lines starting with "//" are skipped, "\n" in a text is a line break.
        /// </summary>
        public void Load(TextAsset asset)
        {
            Dictionary<string, string> table = global::Localization.instance.dictionary;
            table.Clear();

            string[] lines = asset.text.Split(new char[] { '\n' }, StringSplitOptions.None);
            foreach (string rawLine in lines)
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("//"))
                {
                    continue;
                }

                int separator = line.IndexOf('=');
                if (separator <= 0)
                {
                    continue;
                }

                string key = line.Substring(0, separator).Trim();
                string text = line.Substring(separator + 1).Trim().Replace("\\n", "\n");
                table[key] = text;
            }
        }

        public string Get(string key)
        {
            return global::Localization.instance.Get(key);
        }
    }
}
