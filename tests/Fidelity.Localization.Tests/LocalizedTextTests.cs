/*
 * Tests of LocaleFonts and LocalizedText on GameObjects, as a scene joins them: one LocaleFonts
 * that gives ja its own fonts at 1.5 times the size.
 */
using System;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Fidelity.Localization.Tests
{
    /// <summary>
    /// All tests share one scene, since the stub GameObject keeps every created object in its live
    /// list and Locale.Instance persists, so each test sets the locale it relies on.
    /// </summary>
    public class LocalizedTextTests
    {
        /// <summary>
        /// Only ja has settings; with scale 1.5 a size of 20 becomes 30 and 10 becomes 15 in the
        /// tests below.
        /// </summary>
        private static readonly LocaleFonts.Settings japanese = new LocaleFonts.Settings()
        {
            locale = "ja",
            font = new Font("ja font"),
            fontTMPro = new TMP_FontAsset(),
            materialTMProGUI = new Material(),
            scale = 1.5f
        };

        /// <summary>
        /// Built once; LocaleFonts.GetInstance finds it through the stub's FindObjectOfType, which
        /// returns the first LocaleFonts on the live objects, so adding a second one would not
        /// replace it.
        /// </summary>
        private static readonly LocaleFonts fonts = CreateFonts();


        private static LocaleFonts CreateFonts()
        {
            LocaleFonts fonts = new GameObject("Fonts").AddComponent<LocaleFonts>();
            // localeSettings is private and set by reflection, as Unity's serializer would set it;
            // the name is a string, so renaming the field breaks this only at run time.
            typeof(LocaleFonts).GetField("localeSettings", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(fonts, new[] { japanese });
            return fonts;
        }


        /// <summary>
        /// Text is added before LocalizedText because LocalizedText looks for its text component as
        /// soon as it is added, as the missing-component test shows by logging during AddComponent.
        /// </summary>
        private static LocalizedText CreateText(out Text text)
        {
            GameObject gameObject = new GameObject("Title");
            text = gameObject.AddComponent<Text>();
            text.font = new Font("original");
            text.fontSize = 20;
            LocalizedText localizedText = gameObject.AddComponent<LocalizedText>();
            localizedText.ShowString("greeting");
            // The stub never calls Start by itself, so it is sent here as Unity would send it
            // before the first frame.
            gameObject.SendMessage("Start");
            return localizedText;
        }


        [Fact]
        public void LocaleFontsGivesTheSettingsOfTheCurrentLocale()
        {
            Locale.Instance.SetLocale("ja");

            Assert.Same(fonts, LocaleFonts.GetInstance());
            Assert.Same(japanese, fonts.GetCurrentLocaleSettings());
            Assert.Same(japanese, fonts.GetSpecificLocaleSettings("ja"));
            // A locale with no entry in the settings, such as de, gives null.
            Assert.Null(fonts.GetSpecificLocaleSettings("de"));
        }


        [Fact]
        public void LocalizedTextShowsTheFormattedStringOfTheCurrentLocale()
        {
            Locale.Instance.SetLocale("en-US");
            LocalizedText localizedText = CreateText(out Text text);
            // Setting an argument after Start updates the shown text at once, with no Refresh, and
            // the argument may be any object, such as the int 3 below.
            localizedText.SetTemplateArgument(0, "Ada");
            Assert.Equal("greeting", localizedText.StringID);
            Assert.Equal("Hello, Ada!", text.text);

            Locale.Instance.SetLocale("de");
            localizedText.SetTemplateArgument(0, 3);
            localizedText.Refresh();
            Assert.Equal("Hallo, 3!", localizedText.GetCurrentText());

            // Raw text clears the string ID to null and is shown as given.
            localizedText.ShowRawText("raw");
            Assert.Null(localizedText.StringID);
            Assert.Equal("raw", text.text);
        }


        [Fact]
        public void LocalizedTextWritesToATextMeshOrATextMeshPro()
        {
            Locale.Instance.SetLocale("en-US");
            GameObject mesh = new GameObject("Mesh");
            TextMesh textMesh = mesh.AddComponent<TextMesh>();
            // No Start is sent here, yet ShowString alone fills both the TextMesh and the
            // TextMeshPro text.
            mesh.AddComponent<LocalizedText>().ShowString("farewell");
            GameObject pro = new GameObject("Pro");
            TMP_Text textPro = pro.AddComponent<TextMeshProUGUI>();
            pro.AddComponent<LocalizedText>().ShowString("farewell");

            Assert.Equal("Goodbye.", textMesh.text);
            Assert.Equal("Goodbye.", textPro.text);
        }


        [Fact]
        public void WithoutATextComponentAnErrorNamesTheGameObjectsPath()
        {
            GameObject parent = new GameObject("Menu");
            GameObject child = new GameObject("Title");
            child.transform.parent = parent.transform;
            TextWriter standardError = Console.Error;
            StringWriter errors = new StringWriter();
            Console.SetError(errors);

            child.AddComponent<LocalizedText>();
            Console.SetError(standardError);

            // The message names the path built from the transform parents, Menu/Title, and a
            // placeholder when no string ID is set.
            Assert.Contains("could not find a text or textmesh component on gameObject 'Menu/Title' (stringID: 'no string id set')", errors.ToString());
        }


        [Fact]
        public void UpdateFontScalesTheLocaleFontAndRestoresTheOriginal()
        {
            Locale.Instance.SetLocale("en-US");
            LocalizedText localizedText = CreateText(out Text text);

            Locale.Instance.SetLocale("ja");
            localizedText.Refresh();
            Assert.Same(japanese.font, text.font);
            // 20 times the ja scale of 1.5 gives 30, and the ja font replaces the original.
            Assert.Equal(30, text.fontSize);

            Locale.Instance.SetLocale("en-US");
            localizedText.Refresh();
            // Going back to en-US restores the font and size the Text had before any change.
            Assert.Equal("original", text.font.name);
            Assert.Equal(20, text.fontSize);

            // The override takes the ja font even while the current locale is en-US.
            localizedText.OverrideFontWithLocale("ja");
            localizedText.UpdateFont();
            Assert.Same(japanese.font, text.font);
        }


        [Fact]
        public void UpdateFontSetsTheTMProFontAndTheUGUIMaterial()
        {
            Locale.Instance.SetLocale("ja");
            GameObject gameObject = new GameObject("Pro");
            TMP_Text text = gameObject.AddComponent<TextMeshProUGUI>();
            text.fontSize = 10;
            LocalizedText localizedText = gameObject.AddComponent<LocalizedText>();

            // Called directly without Start: the TMPro font comes from fontTMPro, the material
            // from materialTMProGUI, and 10 times 1.5 gives 15.
            localizedText.UpdateFont();

            Assert.Same(japanese.fontTMPro, localizedText.GetCurrentTMProFont());
            Assert.Same(japanese.materialTMProGUI, text.fontMaterial);
            Assert.Equal(15, text.fontSize);
        }
    }
}
