/*
 * Holds an inspector-set list of per-locale font settings and finds the entry for a locale code.
 * GetCurrentLocaleSettings asks the Locale singleton for its current locale and passes it to the
 * same lookup, which returns null when no entry matches, so callers must handle a missing entry.
 */
using System;
using UnityEngine;
using Fidelity.Singleton;
using TMPro;

namespace Fidelity.Localization
{
    /*
     * Keeps track of which fonts to use for text in each locale.
     */
    public class LocaleFonts : SingleInstanceBehavior<LocaleFonts>
    {
        [Serializable]
        public class Settings
        {
            [Tooltip("Locale code (language or language-region)")]
            public string locale;

            [Tooltip("The font to use for text in this locale")]
            public Font font;

            [Tooltip("The TMPro font to use for text in this locale")]
            public TMP_FontAsset fontTMPro;

            [Tooltip("Optional material applied only on TMPro GUI components, use to fix the TMPro UGUI disappears bug.")]
            public Material materialTMProGUI;

            /// <summary>
            /// LocalizedText multiplies the text's original font size by this value, so 1.2 on size
            /// 20 gives 24.
            /// </summary>
            [Tooltip("The size of the text relative to the original font")]
            public float scale = 1.0f;
        }

        [SerializeField]
        [Tooltip("Locales that should use a specific font")]
        private Settings[] localeSettings;

        public Settings GetCurrentLocaleSettings()
        {
            string locale = Locale.Instance.GetCurrentLocale();
            return GetSpecificLocaleSettings(locale);
        }

        public Settings GetSpecificLocaleSettings(string locale)
        {
            // Exact, case-sensitive match: the first matching entry wins, later duplicates are
            // ignored, and "en" does not match "en-US".
            for (int i = 0, iLen = localeSettings.Length; i < iLen; i++)
            {
                if (localeSettings[i].locale == locale)
                {
                    return localeSettings[i];
                }
            }

            return null;
        }
    }
}
