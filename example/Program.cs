/*
 * The example: does Unity's part for one localized title. It sets up the scene, calls Start
 * as Unity does, then switches to each locale given after the name and prints the title.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Fidelity.Localization.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            //Japanese gets its own font, half as large again; Unity's serializer sets the private field
            LocaleFonts fonts = new GameObject("Fonts").AddComponent<LocaleFonts>();
            // With scale 1.5, the font size of 20 set below shows as 30 under ja, as the tests
            // expect.
            LocaleFonts.Settings japanese = new LocaleFonts.Settings() { locale = "ja", font = new Font("Noto Sans JP"), scale = 1.5f };
            typeof(LocaleFonts).GetField("localeSettings", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(fonts, new[] { japanese });

            GameObject title = new GameObject("Title");
            Text text = title.AddComponent<Text>();
            text.font = new Font("Arial");
            text.fontSize = 20;
            LocalizedText localizedText = title.AddComponent<LocalizedText>();
            localizedText.ShowString("greeting");
            // Argument 0 fills the {0} of the greeting, and World stands in when no name is given.
            localizedText.SetTemplateArgument(0, args.Length > 0 ? args[0] : "World");
            title.SendMessage("Start");
            Print(text);

            // This starts at 1 because args[0] is the name, and every later argument is a locale.
            for (int i = 1; i < args.Length; i++)
            {
                Locale.Instance.SetLocale(args[i]);
                // Refresh makes the title take up the string and font of the locale just set.
                localizedText.Refresh();
                Print(text);
            }
        }


        private static void Print(Text text)
        {
            Console.WriteLine("{0}: {1} ({2}, {3})", Locale.Instance.GetCurrentLocale(), text.text, text.font.name, text.fontSize);
        }
    }
}
