/*
 * Tests of Locale: the locale choice, strings from assets and the binary fallback,
 * formatting and switching locale, with the example's Resources as data.
 */
using System;
using System.Globalization;
using System.IO;
using Xunit;

//Locale and the scene are one per process
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fidelity.Localization.Tests
{
    /// <summary>
    /// Most tests use the shared Locale.Instance, which Singleton creates once and keeps for the
    /// whole process, so each test first sets the locale it needs instead of relying on test order.
    /// </summary>
    public class LocaleTests
    {
        [Fact]
        public void FirstUsePicksTheSystemLanguageAmongTheAvailableLocales()
        {
            // The UnityEngine stub reads the system language from CurrentUICulture, so this makes
            // Application.systemLanguage German; a new Locale, not Locale.Instance, makes its
            // first-use choice after the culture is set.
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            Locale locale = new Locale();

            Assert.Equal(new[] { "en-US", "de", "ja" }, locale.GetAvailableLocales());
            Assert.Equal("de", locale.GetDefaultLanguageOrLocale());
            // The default country stays US even though the culture is de-DE, while the default
            // language follows the culture.
            Assert.Equal("US", locale.GetDefaultCountry());
            Assert.Equal("de", locale.GetCurrentLocale());
            Assert.Equal("Hallo, {0}!", locale.GetString("greeting"));
        }


        /// <summary>
        /// Traced against the list en-US, es-419, de: de matches exactly; es-US is absent and maps
        /// to es-419; de-AT has neither, so the same language de wins; fr-FR matches nothing and
        /// falls back to en-US.
        /// </summary>
        [Theory]
        [InlineData("de", "de")]
        [InlineData("es-US", "es-419")]
        [InlineData("de-AT", "de")]
        [InlineData("fr-FR", "en-US")]
        public void GetLocaleTakesTheExactThenTheMappedThenTheSameLanguageThenEnUS(string desired, string expected)
        {
            Locale locale = new Locale();
            locale.SetLocale(desired);

            Assert.Equal(expected, locale.GetLocale(new[] { "en-US", "es-419", "de" }));
        }


        [Fact]
        public void StringsComeFromTheTranslationsAsset()
        {
            Locale.Instance.SetLocale("en-US");

            Assert.Equal("Hello, {0}!", Locale.Instance.GetString("greeting"));
            Assert.True(Locale.Instance.TryGetString("farewell", out string farewell));
            Assert.Equal("Goodbye.", farewell);
            // Assert.Equal on arrays checks order, so the IDs must come back as greeting, then
            // farewell.
            Assert.Equal(new[] { "greeting", "farewell" }, Locale.Instance.GetStringIDs());
        }


        [Fact]
        public void AMissingOrEmptyKeyGivesTheKeyBack()
        {
            Locale.Instance.SetLocale("en-US");

            // A key with no string comes back unchanged, including the empty key, while
            // TryGetString reports false with a null result.
            Assert.Equal("missing", Locale.Instance.GetString("missing"));
            Assert.Equal("", Locale.Instance.GetString(""));
            Assert.False(Locale.Instance.TryGetString("missing", out string localized));
            Assert.Null(localized);
        }


        [Fact]
        public void WithoutATranslationsAssetStringsComeFromTheBinaryTable()
        {
            Locale.Instance.SetLocale("ja");

            Assert.Equal("こんにちは、{0}！", Locale.Instance.GetString("greeting"));
            // The ja strings must yield the same IDs, in the same order, as en-US.
            Assert.Equal(new[] { "greeting", "farewell" }, Locale.Instance.GetStringIDs());
        }


        [Fact]
        public void SeparatedStringReaderKeepsEmptyStringsBetweenSeparators()
        {
            // A zero byte ends each string: k, then the empty string between the two zeros, then
            // v, which needs no trailing zero.
            SeparatedStringReader reader = new SeparatedStringReader(new byte[] { (byte)'k', 0, 0, (byte)'v' });

            Assert.Equal("k", reader.GetNext());
            Assert.Equal("", reader.GetNext());
            Assert.Equal("v", reader.GetNext());
            Assert.False(reader.HasNext());
        }


        [Fact]
        public void FormatFillsTheTemplateArguments()
        {
            Locale.Instance.SetLocale("en-US");

            Assert.Equal("Hello, Ada!", Locale.Instance.Format("greeting", "Ada"));
            Assert.True(Locale.Instance.TryFormat("greeting", out string localized, "Ada"));
            Assert.Equal("Hello, Ada!", localized);
            Assert.False(Locale.Instance.TryFormat("missing", out localized, "Ada"));
        }


        [Fact]
        public void ABadTemplateLogsAnErrorAndGivesTheRawFormatOrFalse()
        {
            Locale.Instance.SetLocale("en-US");
            TextWriter standardError = Console.Error;
            StringWriter errors = new StringWriter();
            // The stub's Debug.LogErrorFormat writes to Console.Error, so swapping the writer
            // captures the logged error; the original writer is restored before the asserts.
            Console.SetError(errors);

            // The template has {0} but no argument is given, so Format gives back the raw template
            // and TryFormat gives false with null.
            string formatted = Locale.Instance.Format("greeting");
            bool found = Locale.Instance.TryFormat("greeting", out string localized);
            Console.SetError(standardError);

            Assert.Equal("Hello, {0}!", formatted);
            Assert.False(found);
            Assert.Null(localized);
            Assert.Contains("Error in template format for string \"greeting\" for locale \"en-US\"", errors.ToString());
        }


        [Fact]
        public void SetLocaleSwitchesTheStrings()
        {
            Locale.Instance.SetLocale("de");
            Assert.Equal("de", Locale.Instance.GetCurrentLocale());
            Assert.Equal("Hallo, {0}!", Locale.Instance.GetString("greeting"));

#pragma warning disable CS0618
            // CS0618 is the obsolete-member warning; these older language calls are expected to
            // act as the locale ones.
            Locale.Instance.SetLanguage("en-US");
            Assert.Equal("en-US", Locale.Instance.GetLanguage());
            Assert.Equal(new[] { "en-US", "de", "ja" }, Locale.Instance.GetAvailableLanguages());
#pragma warning restore CS0618
            Assert.Equal(new[] { "en-US", "de", "ja" }, Locale.Instance.GetAvailableLocales());
            Locale.Instance.Refresh();
            Assert.Equal("Hello, {0}!", Locale.Instance.GetString("greeting"));

            // Unlike GetLocale's en-US fallback, setting a locale that has no strings, here fr,
            // leaves GetString returning the key.
            Locale.Instance.SetLocale("fr");
            Assert.Equal("greeting", Locale.Instance.GetString("greeting"));
        }
    }
}
