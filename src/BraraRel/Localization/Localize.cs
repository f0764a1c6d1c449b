/*
 * Writes the current language's string for its key into the attached Text, caching that Text in
 * Start before the base Start runs UpdateLocale.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

namespace BraraRel.Localization
{
    [RequireComponent(typeof(Text))]
    public class Localize : LocalizeBase
    {
        private Text text;

        public override void UpdateLocale()
        {
            if (!text) return;
            // Missing or empty keys leave the text unchanged; literal backslash-n sequences in the
            // stored string become real line breaks.
            if (!string.IsNullOrEmpty(localizationKey) && Locale.CurrentLanguageStrings.ContainsKey(localizationKey))
                text.text = Locale.CurrentLanguageStrings[localizationKey].Replace(@"\n", "\n");
        }

        protected override void Start()
        {
            text = GetComponent<Text>();
            base.Start();
        }
    }
}
