using System.Collections.Generic;
using UnityEngine;

namespace BraraRel.Localization
{
    /// <summary>
    /// The texts of the current language, read from Resources/Localization/(language).txt, lines of
    /// key=value.
    /// </summary>
    public static class Locale
    {
        public static Dictionary<string, string> CurrentLanguageStrings = new Dictionary<string, string>();
        public static bool currentLanguageHasBeenSet;

        private static string _currentLanguage;

        /// <summary>
        /// Setting it loads that language's file; a language with no file loads English.
        /// </summary>
        public static string CurrentLanguage
        {
            get { return _currentLanguage; }
            set
            {
                _currentLanguage = value;
                TextAsset file = Resources.Load<TextAsset>("Localization/" + value);
                if (file == null)
                {
                    file = Resources.Load<TextAsset>("Localization/English");
                }

                CurrentLanguageStrings.Clear();
                foreach (string line in file.text.Split('\n'))
                {
                    int separator = line.IndexOf('=');
                    if (separator > 0)
                    {
                        CurrentLanguageStrings[line.Substring(0, separator)] = line.Substring(separator + 1).TrimEnd('\r');
                    }
                }
            }
        }

        /// <summary>
        /// Kept in PlayerPrefs; the system language until set.
        /// </summary>
        public static SystemLanguage PlayerLanguage
        {
            get { return (SystemLanguage)PlayerPrefs.GetInt("PlayerLanguage", (int)Application.systemLanguage); }
            set { PlayerPrefs.SetInt("PlayerLanguage", (int)value); }
        }
    }
}
