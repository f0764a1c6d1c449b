/*
 * Base for components that show localized text. The first one to start applies
 * Locale.PlayerLanguage once, and SetCurrentLanguage records a new language and refreshes every
 * active Localize.
 */
using UnityEngine;



namespace BraraRel.Localization
{
	public abstract class LocalizeBase : MonoBehaviour
	{
		public string localizationKey;

		public abstract void UpdateLocale();
		protected virtual void Start()
		{
			// The shared flag lets only the first component to start set the language; later ones
			// just refresh themselves.
			if (!Locale.currentLanguageHasBeenSet)
			{
				Locale.currentLanguageHasBeenSet = true;
				SetCurrentLanguage(Locale.PlayerLanguage);

			}

            UpdateLocale();
		}
        public static string GetLocalizedString(string key)
        {
			if(!Locale.CurrentLanguageStrings.ContainsKey(key))
                return string.Empty;
			return Locale.CurrentLanguageStrings[key];
        }
        public static void SetCurrentLanguage(SystemLanguage language)
        {
			Locale.CurrentLanguage = language.ToString();
			Locale.PlayerLanguage = language;
			// Only Localize instances are found, not other LocalizeBase subclasses.
			Localize[] localizeBases = FindObjectsOfType<Localize>();
			for (int i = 0; i < localizeBases.Length; i++)
				localizeBases[i].UpdateLocale();
        }

	}
}
