using System;
using System.Collections.Generic;
using UnityEngine;
using Fidelity.Singleton;

namespace Fidelity.Localization
{
    /*
     * Keeps track of available locales, loads strings for the current locale
     * so that it can quickly obtain translations on demand.
     */
    public class Locale : Singleton<Locale>
    {
        /*
         * Fields.
         */
        private string language;
        private string country;
        /// <summary>
        /// Non-null once SetLocale has run. It then takes precedence over the system language in
        /// GetLocale and GetDefaultLanguageOrLocale.
        /// </summary>
        private string explicitlySetLocale;
        private string currentLocale;
        private string[] availableLocales;
        /// <summary>
        /// Snapshot of the keys in strings, rebuilt by every LoadStrings.
        /// </summary>
        private string[] stringIDs;
        private Dictionary<string,string> strings;

        /// <summary>The Resources folder that contains locale files.</summary>
        private const string resourceFolder = "Text";
        /// <summary>A suffix added to loaded binary assets</summary>
        private const string binaryResourceSuffix = "_Strings";

        /*
         * Maps a specific locale variant name (when combining language and country) to the asset name.
         */
        private static Dictionary<string,string> countrySpecificLocales = new Dictionary<string,string>()
        {
            //Spanish variants
            { "es-AR", "es-419" }, { "es-BO", "es-419" }, { "es-CL", "es-419" }, { "es-CO", "es-419" },
            { "es-CR", "es-419" }, { "es-DO", "es-419" }, { "es-EC", "es-419" }, { "es-GT", "es-419" },
            { "es-HN", "es-419" }, { "es-MX", "es-419" }, { "es-NI", "es-419" }, { "es-PA", "es-419" },
            { "es-PE", "es-419" }, { "es-PR", "es-419" }, { "es-PY", "es-419" }, { "es-SV", "es-419" },
            { "es-US", "es-419" }, { "es-UY", "es-419" }, { "es-VE", "es-419" }, { "es-CU", "es-419" },

            //English variants
            { "en-AU", "en-GB" },

            //Chinese variants
            { "zh-SG", "zh-TW" }, { "zh-MO", "zh-TW" }, { "zh-HK", "zh-TW" }, { "zh-CN", "zh-TW" },
        };
        
     
        /*
         * Initialize the locale and load the current locale strings from file. 
         */
        public Locale()
        {
            // The order matters. GetLocale reads availableLocales, language and country, and
            // LoadStrings reads currentLocale, so each step needs the ones before it.
            LoadAvailableLocales();
            SetDefaultLanguageAndCountry();
            // explicitlySetLocale is still null here, so this resolves from the system language,
            // e.g. "de-US" when German is the system language.
            currentLocale = GetLocale(availableLocales);
            LoadStrings();   
        }
     
     
        /*
         * Returns the localized string for the given key.
         */
        public string GetString(string key)
        {
            string result;
            // A missing key comes back as the key itself, so an untranslated "menu.play" shows as
            // "menu.play" rather than blank. A null or empty key is returned as given.
            if(string.IsNullOrEmpty(key) || strings == null || !strings.TryGetValue(key, out result))
            {
                result = key;
            }
            return result;
        }
        

        /*
         * Returns true if a string was found. Outputs the localized string, if found.
         */
        public bool TryGetString(string key, out string localized)
        {
            // Unlike GetString, a missing or empty key gives false and null rather than echoing
            // the key.
            if(string.IsNullOrEmpty(key) || !strings.TryGetValue(key, out localized))
            {
                localized = null;
                return false;
            }
            return true;
        }
        
     
     
        /*
         * Returns the formatted string for the given key.
         */
        public string Format(string key, params object[] templateArguments)
        {
            // When the key is missing, the key itself is used as the format.
            string format = GetString(key);
            try
            {
                return string.Format(format, templateArguments);
            }
            catch (System.FormatException error)
            {
                // A malformed template, e.g. a lone "{" in a translation, is logged and shown
                // unformatted instead of throwing to the caller.
                UnityEngine.Debug.LogErrorFormat("Error in template format for string \"{0}\" for locale \"{1}\": \"{2}\": {3} ", key, currentLocale, format, error);
                return format;
            }
        }
        
     
     
        /*
         * Returns true if a string was found. Outputs the formatted string, if found.
         */
        public bool TryFormat(string key, out string localized, params object[] templateArguments)
        {
            string format;
            // A missing key fails before any formatting is attempted.
            if(!TryGetString(key, out format))
            {
                localized = null;
                return false;
            }
         
            try
            {
                localized = string.Format(format, templateArguments);
            }
            catch (System.FormatException error)
            {
                UnityEngine.Debug.LogErrorFormat("Error in template format for string \"{0}\" for locale \"{1}\": \"{2}\": {3} ", key, currentLocale, format, error);
                localized = null;
                return false;
            }
            return true;
        }
        
     
     
        /*
         * Returns the default language or locale code, for example "en".
         */
        public string GetDefaultLanguageOrLocale()
        {
            // Once SetLocale has run this is the full code passed to it, e.g. "es-419"; otherwise
            // it is only the two-letter system language.
            if(explicitlySetLocale != null)
            {
                return explicitlySetLocale;
            }
            else
            {
                return language;
            }
        }
        
     
     
        /*
         * Returns the default country code.
         */
        public string GetDefaultCountry()
        {
            return country;
        }
        
     
     
        /*
         * Returns the current locale, for example "en-US".
         */
        public string GetCurrentLocale()
        {
            return currentLocale;
        }
        
     
     
        /*
         * Manually sets a language to use instead of the language from Application.systemLanguage.
         */
        public void SetLocale(string localeCode)
        {
            // Stored as given, bypassing GetLocale's fallback, so the code must match a resource
            // name exactly. Otherwise both loaders find nothing and every lookup returns its key.
            explicitlySetLocale = localeCode;
            currentLocale = localeCode;
            // Only the table is reloaded. Components already showing text keep it until their
            // UpdateText or Refresh runs.
            LoadStrings();
        }
        
     
     
        /*
         * Returns a list of available locale codes, for example: "en", "en-US" and "de".
         */
        public string[] GetAvailableLocales()
        {
            // In the editor the list is reloaded on every call, so it reflects the current
            // Languages asset. In a player it loads once, and again on Refresh.
            if(availableLocales == null || Application.isEditor)
            {
                LoadAvailableLocales();
            }
            return availableLocales;
        }
        
     
     
        /*
         * Returns the resource locale for the current locale within a list of available locales.
         * This can be used during runtime from Resources.
         */
        public string GetLocale(string[] availableLocales)
        {
            //Find the desired locale. Use the locale language and region variation to find a language file.
            string desiredLocale;
            if(explicitlySetLocale != null)
            {
                //An explicit language was set earlier using SetLocale, use that instead of the default
                desiredLocale = explicitlySetLocale;
            }
            else
            {
                // E.g. language "es" and country "US" give "es-US".
                desiredLocale = language + "-" + country;
            }
            
            //If desiredLocale exists in availableLocales, no need to continue
            for(int i = 0; i < availableLocales.Length; i++)
            {
                // This is an exact comparison, so differing case or stray whitespace prevents a
                // match.
                if(availableLocales[i].Equals(desiredLocale))
                {
                    return desiredLocale;
                }
            }

            //Next, substitute mapped locales in and check their validity
            if(countrySpecificLocales.TryGetValue(desiredLocale, out string mappedLocale))
            {
                // E.g. "es-MX" becomes "es-419" and "en-AU" becomes "en-GB".
                desiredLocale = mappedLocale;
            }

            //If desiredLocale exists in availableLocales, no need to continue
            for(int i = 0; i < availableLocales.Length; i++)
            {
                if(availableLocales[i].Equals(desiredLocale))
                {
                    return desiredLocale;
                }
            }

            //Still not found, compare only the language, not the country
            for(int i = 0; i < availableLocales.Length; i++)
            {
                // Compares only the first two characters, so "es-US" can match "es" or "es-ES";
                // whichever comes first in availableLocales wins. Every code must be at least two
                // characters long here, or Substring throws.
                if(availableLocales[i].Substring(0, 2).Equals(desiredLocale.Substring(0, 2)))
                {
                    return availableLocales[i];
                }
            }
            
            //No language or local was found, fall back to a working language and locale
            return "en-US";
        }
        
     
     
        /*
         * Returns all string IDs loaded for the current locale.
         */
        public string[] GetStringIDs()
        {
            // Never returns null, so callers can iterate before any strings are loaded.
            if(stringIDs == null) {
                return new string[0];
            }
            return stringIDs;
        }
     
     
     
        /*
         * Triggers re-load of strings. For example, called when we think that string resources
         * might be up to date now.
         */
        public void Refresh()
        {
            // currentLocale is not recomputed. The table is reloaded for the same code even if the
            // new list no longer contains it.
            LoadAvailableLocales();
            LoadStrings();
        }
     
     
     
        /*
         * Get the locales available in this build.
         */
        private void LoadAvailableLocales()
        {
            // Expects Resources/Text/Languages to hold a comma-separated list of codes.
            TextAsset availableLocalesAsset = (TextAsset) Resources.Load(resourceFolder + "/Languages", typeof(TextAsset));
            if(availableLocalesAsset == null)
            {
                // A missing asset gives an empty list, and GetLocale then returns "en-US".
                availableLocales = new string[0];
                return;
            }
            // Entries are not trimmed. The asset must read like "en-US,de,es-419", with no spaces
            // or trailing newline, or exact matches in GetLocale fail.
            availableLocales = availableLocalesAsset.text.Split(',');
        }
     
     
     
        /*
         * Loads translations for the current language.
         */
        private void LoadStrings()
        {
            // A fresh table each time, so a locale with no resources ends up empty rather than
            // keeping the previous locale's strings.
            strings = new Dictionary<string,string>();
            // A Translations asset takes precedence. The binary asset is read only when no
            // Translations asset exists for this locale.
            if (!TryLoadStrings())
            {
                //Fall back to loading from binary assets
                TryLoadStringsFromBinaryAssets();
            }
            
          
            // Runs whichever loader succeeded; when neither did, the ID list is empty.
            stringIDs = new string[strings.Count];
            strings.Keys.CopyTo(stringIDs, 0);
        }
        
     
        private bool TryLoadStrings()
        {
            // E.g. Resources/Text/de-DE.
            Translations asset = Resources.Load<Translations>(resourceFolder + "/" + currentLocale);
            if (asset != null)
            {
                var entries = asset.entries;
                for (int i = 0, iLen = entries.Length; i < iLen; i++)
                {
                    // For a repeated id, the later entry overwrites the earlier one.
                    strings[entries[i].id] = entries[i].translation;
                }
            
                return true;
            }
            return false;
        }
     
     
        private bool TryLoadStringsFromBinaryAssets()
        {
            // E.g. Resources/Text/de-DE_Strings.
            TextAsset asset = (TextAsset) Resources.Load(resourceFolder + "/" + currentLocale + binaryResourceSuffix, typeof(TextAsset));
            if (asset != null)
            {
                SeparatedStringReader reader = new SeparatedStringReader(asset.bytes);
                while(reader.HasNext())
                {
                    // The asset alternates key and translation. With an odd count, the last key
                    // gets an empty translation, because GetNext at the end returns "".
                    string key = reader.GetNext();
                    string localized = reader.GetNext();
                    strings[key] = localized;
                }
                return true;
            }
            return false;
        }


        /*
         * Detects the user platform language (can be overridden using SetLanguage) and sets default locale and country.
         */
        private void SetDefaultLanguageAndCountry()
        {
            //Go with US if we change language, that means that all dates are in US format etc
            country = "US";
         
            //Set device language
            switch (Application.systemLanguage)
            {
                // Only the Chinese cases set a country. Every other language keeps "US", so e.g.
                // "fr-US" reaches a "fr" resource through the two-letter match in GetLocale.
                case SystemLanguage.Afrikaans:
                    language = "af";
                    break;
                case SystemLanguage.Arabic:
                    language = "ar";
                    break;
                case SystemLanguage.Basque:
                    language = "eu";
                    break;
                case SystemLanguage.Belarusian:
                    language = "be";
                    break;
                case SystemLanguage.Bulgarian:
                    language = "bg";
                    break;
                case SystemLanguage.Catalan:
                    language = "ca";
                    break;
                case SystemLanguage.Chinese:
                    language = "zh";
                    break;
                case SystemLanguage.Czech:
                    language = "cs";
                    break;
                case SystemLanguage.Danish:
                    language = "da";
                    break;
                case SystemLanguage.Dutch:
                    language = "nl";
                    break;
                case SystemLanguage.English:
                    language = "en";
                    break;
                case SystemLanguage.Estonian:
                    language = "et";
                    break;
                case SystemLanguage.Faroese:
                    language = "fo";
                    break;
                case SystemLanguage.Finnish:
                    language = "fi";
                    break;
                case SystemLanguage.French:
                    language = "fr";
                    break;
                case SystemLanguage.Greek:
                    language = "el";
                    break;
                case SystemLanguage.German:
                    language = "de";
                    break;
                case SystemLanguage.Hebrew:
                    language = "he";
                    break;
                case SystemLanguage.Icelandic:
                    language = "is";
                    break;
                case SystemLanguage.Indonesian:
                    language = "id";
                    break;
                case SystemLanguage.Italian:
                    language = "it";
                    break;
                case SystemLanguage.Korean:
                    language = "ko";
                    break;
                case SystemLanguage.Latvian:
                    language = "lv";
                    break;
                case SystemLanguage.Lithuanian:
                    language = "lt";
                    break;
                case SystemLanguage.Norwegian:
                    language = "no";
                    break;
                case SystemLanguage.Polish:
                    language = "pl";
                    break;
                case SystemLanguage.Portuguese:
                    language = "pt";
                    break;
                case SystemLanguage.Romanian:
                    language = "ro";
                    break;
                case SystemLanguage.Russian:
                    language = "ru";
                    break;
                case SystemLanguage.SerboCroatian:
                    language = "sr";
                    break;
                case SystemLanguage.Slovak:
                    language = "sk";
                    break;
                case SystemLanguage.Slovenian:
                    language = "sl";
                    break;
                case SystemLanguage.Spanish:
                    language = "es";
                    break;
                case SystemLanguage.Swedish:
                    language = "sv";
                    break;
                case SystemLanguage.Japanese:
                    language = "ja";
                    break;
                case SystemLanguage.ChineseTraditional:
                    language = "zh";
                    country = "TW";
                    break;
                case SystemLanguage.ChineseSimplified:
                    language = "zh";
                    country = "CH";
                    break;
                case SystemLanguage.Thai:
                    language = "th";
                    break;
                case SystemLanguage.Turkish:
                    language = "tr";
                    break;
                case SystemLanguage.Ukrainian:
                    language = "uk";
                    break;
                case SystemLanguage.Vietnamese:
                    language = "vi";
                    break;
                // Unknown and unlisted languages become "en", which resolves to "en-US" when that
                // exists.
                default:
                    //Either language is not supported or we've received a new one that has not
                    //been added. This applies to the Unknown language as well.
                    //Set the language to be the default.
                    language = "en";
                    break;
            }
        }

     
        
        /// <summary>
        /// Returns the full locale, e.g. "en-US", not only the language.
        /// </summary>
        [Obsolete("GetLanguage is deprecated, use GetCurrentLocale instead.")]
        public string GetLanguage() {
            return GetCurrentLocale();
        }


        
        /// <summary>
        /// Same as SetLocale, so it takes a full locale code.
        /// </summary>
        [Obsolete("SetLanguage is deprecated, use SetLocale instead.")]
        public void SetLanguage(string languageCode) {
            SetLocale(languageCode);
        }
     
     
     
        [Obsolete("GetAvailableLanguages is deprecated, use GetAvailableLocales instead.")]
        public string[] GetAvailableLanguages() {
            return GetAvailableLocales();
        }


    }
}
