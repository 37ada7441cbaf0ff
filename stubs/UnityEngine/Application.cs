/*
 * A stand-in for Unity's own Application, SystemLanguage, Debug and Mathf. The system language
 * is the language of the running process (CultureInfo.CurrentUICulture, set from LANG).
 */
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Fixed false in this stub, unlike Unity, which gives true when run inside the Editor.
        /// </summary>
        public static bool isEditor
        {
            get
            {
                return false;
            }
        }

        public static bool isPlaying
        {
            get
            {
                return true;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string language = CultureInfo.GetCultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName;
                SystemLanguage systemLanguage;
                return Enum.TryParse(language, out systemLanguage) ? systemLanguage : SystemLanguage.Unknown;
            }
        }
    }


    /// <summary>
    /// Lacks Unity's Hungarian member, so a Hungarian process language gives Unknown here.
    /// </summary>
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
        English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic, Indonesian,
        Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian,
        Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
        Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }


    public static class Debug
    {
        public static void LogErrorFormat(string format, params object[] args)
        {
            Console.Error.WriteLine(format, args);
        }
    }


    public static class Mathf
    {
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }
}
