using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Fidelity.Localization
{

    /*
     * A component that shows a localized string. Supports Unity Text and TextMesh components
     * which can both be used for texts in 3D spaces as well as UI overlay.
     */
    [DisallowMultipleComponent]
    public class LocalizedText : MonoBehaviour
    {
        /*
         * Interface that enables referencing a text component regardless of the actual component.
         */
        private interface ITextComponent
        {
            /*
             * Gets or sets the text to show.
             */
            string Text { get; set; }

            /*
             * Gets or sets the font to use.
             */
            FontProxy Font { get; set; }

            /*
             * Gets or sets the font size to use.
             */
            float FontSize { get; set; }
        }


        private sealed class TextComponent : ITextComponent
        {
            private readonly Text textComponent;

            public TextComponent(Text text)
            {
                this.textComponent = text;
            }

            public string Text
            {
                get
                {
                    return textComponent.text;
                }
                set
                {
                    textComponent.text = value;
                }
            }
            
            public FontProxy Font
            {
                get
                {
                    return new FontProxy()
                    {
                        font = textComponent.font
                    };
                }
                set
                {
                    textComponent.font = value.font;
                }
            }
            
            public float FontSize
            {
                get
                {
                    return textComponent.fontSize;
                }
                set
                {
                    // Legacy Text takes whole sizes, so a scaled 16.1 becomes 16.
                    textComponent.fontSize = Mathf.RoundToInt(value);
                }
            }
        }
        
        
        private sealed class TextMeshComponent : ITextComponent
        {
            private readonly TextMesh textComponent;

            public TextMeshComponent(TextMesh text)
            {
                this.textComponent = text;
            }

            public string Text
            {
                get
                {
                    return textComponent.text;
                }
                set
                {
                    textComponent.text = value;
                }
            }
            
            public FontProxy Font
            {
                get
                {
                    return new FontProxy()
                    {
                        font = textComponent.font
                    };
                }
                set
                {
                    textComponent.font = value.font;
                }
            }
            
            public float FontSize
            {
                get
                {
                    return textComponent.fontSize;
                }
                set
                {
                    // TextMesh also takes whole sizes, so the value is rounded the same way.
                    textComponent.fontSize = Mathf.RoundToInt(value);
                }
            }
        }


        private sealed class TextComponentTMPro : ITextComponent
        {
            private readonly TMP_Text textComponent;

            public TextComponentTMPro(TMP_Text text)
            {
                this.textComponent = text;
            }

            public string Text
            {
                get
                {
                    return textComponent.text;
                }
                set
                {
                    textComponent.text = value;
                }
            }
            
            public FontProxy Font
            {
                get
                {
                    // Only the font asset is captured; the proxy's material stays null.
                    return new FontProxy()
                    {
                        fontTMPro = textComponent.font
                    };
                }
                set
                {
                    textComponent.font = value.fontTMPro;
                    // The material is set only on an exact TextMeshProUGUI, not on subclasses or
                    // world-space TMP text, and only when one is configured.
                    if (textComponent.GetType() == typeof(TextMeshProUGUI) && value.materialTMProGUI != null)
                    {
                        textComponent.fontMaterial = value.materialTMProGUI;
                    }
                }
            }
            
            public float FontSize
            {
                get
                {
                    return textComponent.fontSize;
                }
                set
                {
                    textComponent.fontSize = value;
                }
            }
        }

        /// <summary>
        /// Carries a legacy Font or a TMP font plus material. Each adapter reads only the fields it
        /// uses.
        /// </summary>
        private struct FontProxy
        {
            public Font font;
            public TMP_FontAsset fontTMPro;
            public Material materialTMProGUI;
        }
        
        
        
        [SerializeField]
        protected string stringID;

        /*
         * When false, UpdateFont() leaves the font on this component unchanged.
         */
        [SerializeField]
        private bool shouldUpdateFont = true;

        /*
         * The locale to switch the font settings for, instead of the default locale.
         */
        [Tooltip("Show this text with the font used by this locale instead of the font for the current locale")]
        [SerializeField]
        private string overrideFontWithLocale;
        
        // Template arguments (substitutions to be made on the string at runtime) for the current string.
        private string[] templateArguments = new string[10];
        // Cache for ints used as template arguments, so as not to allocate a new string each time.
        // A separate array to avoid having to cast values to object, as this causes an allocation.
        private int?[] templateArgumentsInts = new int?[10];


        /// <summary>
        /// Null when no supported text component exists. Text and font updates then do nothing.
        /// </summary>
        private ITextComponent textComponent;

        // Tracks if font on this component has been overridden from its original value
        private bool fontOverridden = false;
        // The font used before this component was modified locale settings
        private FontProxy? originalFont = null;
        // The font size used before this component was modified locale settings
        private float originalFontSize = 0;


        public string StringID
        {
            get
            {
                return stringID;
            }
        }
        
        
        private void Awake()
        {
            // Looked up in Awake so the component is in place before Start's Refresh.
            FindComponents();
        }
        
        
        
        private void Start()
        {
            // Refresh the text from locale.
            Refresh();
        }

        
        
        /*
         * Refresh the text from embedded string key.
         */
        public virtual void Refresh()
        {
            UpdateText();
            UpdateFont();
        }
        
        
        
        /*
         * Returns the text currently on the component.
         */
        public string GetCurrentText()
        {
            if(textComponent != null)
            {
                return textComponent.Text;
            }
            return "";
        }


        public TMP_FontAsset GetCurrentTMProFont()
        {
            if (textComponent != null)
            {
                return textComponent.Font.fontTMPro;
            }
            return null;
        }



        /*
         * Shows the localized string for the given string ID.
         */
        public virtual void ShowString(string stringID)
        {
            // The font is not updated here; only Refresh or UpdateFont changes it.
            this.stringID = stringID;
            UpdateText();
        }
     
     
     
        /*
         * Sets the value of the indexed template argument to be substituted into the string.
         */
        public void SetTemplateArgument(int index, string value)
        {
            // Index must be 0–9, the size of the argument arrays. An unchanged value skips the
            // text update. The int cache is cleared so a later int call with the same number still
            // applies.
            if(templateArguments[index] == null || !templateArguments[index].Equals(value))
            {
                templateArguments[index] = value;
                templateArgumentsInts[index] = null;
                UpdateText();
            }
        }
        
        
        
        /*
         * Sets the value of the indexed template argument to be substituted into the string.
         */
        public void SetTemplateArgument(int index, int value)
        {
            // Skips both ToString and the update when the same number is set again, e.g. a score
            // set to 5 every frame allocates only once.
            if(templateArgumentsInts[index].HasValue && templateArgumentsInts[index].Value == value)
            {
                return;
            }
            
            templateArgumentsInts[index] = value;
            templateArguments[index] = value.ToString();
            UpdateText();
        }
        
        
        
        /*
         * Switches to unlocalized mode and shows the given text.
         */
        public virtual void ShowRawText(string text)
        {
            // Clearing the ID makes later UpdateText and Refresh calls leave this text alone.
            stringID = null;
            // Looks the component up again so this works even before Awake has run.
            FindComponents();
            OverwriteText(text);
        }        
        
        
        
        /*
         * Overwrites the text component with the given string.
         */
        protected void OverwriteText(string text)
        {
            if(textComponent != null)
            {
                textComponent.Text = text;
            }
        }
        
        
        
        /*
         * Updates the text component with a fresh copy from localization, applying any template arguments.
         */
        public virtual void UpdateText()
        {
            // No ID means raw-text mode, so the current text is kept.
            if(string.IsNullOrEmpty(stringID))
            {
                return;
            }
            
            string value;
            // The array is created with the component, so text normally goes through Format.
            // Literal braces in translations must be written "{{" and "}}", and unset slots format
            // as empty.
            if(templateArguments == null)
            {
                value = Locale.Instance.GetString(stringID);
            }
            else
            {
                // The string[] is passed directly as the params object[], so slot i fills "{i}".
                value = Locale.Instance.Format(stringID, templateArguments);
            }
            
            if(textComponent != null)
            {
                textComponent.Text = value;
            }
        }



        /// <summary>Overrides the default locale use for this component with the provided locale.</summary>
        public void OverrideFontWithLocale(string newLocale)
        {
            overrideFontWithLocale = newLocale;
        }
        
        
        
        /*
         * Updates the font on the component, if locale mapping exists.
         */
        public virtual void UpdateFont()
        {
            if(!shouldUpdateFont)
            {
                return;
            }
            // Fonts are swapped only in play mode.
            if(!Application.isPlaying)
            {
                return;
            }
            if(textComponent == null)
            {
                return;
            }

            LocaleFonts fonts;
            if(Application.isPlaying)
            {
                fonts = LocaleFonts.GetInstance();

            }
            else
            {
                fonts = FindObjectOfType<LocaleFonts>();
            }
            
            LocaleFonts.Settings settings = null;
            if(fonts != null)
            {
                if(string.IsNullOrEmpty(overrideFontWithLocale))
                {
                    settings = fonts.GetCurrentLocaleSettings();
                }
                else
                {
                    settings = fonts.GetSpecificLocaleSettings(overrideFontWithLocale);
                }
            }
            
            //No setting defined, use default font if different than last time
            if(settings == null)
            {
                // Restores only if an earlier call changed the font.
                if(fontOverridden)
                {
                    // fontOverridden being true means originalFont was captured, so the cast
                    // holds.
                    textComponent.Font = (FontProxy)originalFont;
                    textComponent.FontSize = originalFontSize;

                    originalFont = null;
                    originalFontSize = 0;

                    fontOverridden = false;
                }

                return;
            }

            // The original font and size are captured once, on the first override, so switching
            // between locales that both have settings keeps the true original.
            if (!fontOverridden)
            {
                originalFont = textComponent.Font;
                originalFontSize = textComponent.FontSize;

                fontOverridden = true;
            }
            
            // Scaling uses the original size, not the current one, so repeated refreshes don't
            // compound: 20 × 1.2 stays 24.
            float scaledFontSize = settings.scale * originalFontSize;
            textComponent.Font = new FontProxy()
            {
                font = settings.font,
                fontTMPro = settings.fontTMPro,
                materialTMProGUI = settings.materialTMProGUI
            };
            textComponent.FontSize = scaledFontSize;
        }

        
        
        /*
         * Locates the text component and TextMesh component, if any is attached.
         */
        private void FindComponents()
        {
            bool found = false;

            // The first match wins, checked in this order: UI Text, then TextMesh, then TMP_Text.
            if(!found)
            {
                Text text = GetComponent<Text>();
                if(text != null)
                {   
                    textComponent = new TextComponent(text);
                    found = true;
                }
            }

            if(!found)
            {
                TextMesh text = GetComponent<TextMesh>();
                if(text != null)
                {   
                    textComponent = new TextMeshComponent(text);
                    found = true;
                }
            }
            
            if (!found)
            {
                //Does NOT inherit UnityEngine.UI.Text component above
                //Need to check for TMPro and add its own ITextComponent
                TMP_Text tmpText = GetComponent<TMP_Text>();
                if (tmpText != null)
                {
                    textComponent = new TextComponentTMPro(tmpText);
                    found = true;
                }
            }

            if(!found)
            {
                string stringInfo = string.IsNullOrEmpty(stringID) ? "no string id set" : stringID;

                // Builds the hierarchy path for the log, e.g. "Canvas/Panel/Label".
                string gameObjectInfo = gameObject.name;
                Transform ancestor = transform.parent;
                while(ancestor != null)
                {
                    gameObjectInfo = (ancestor.gameObject.name + "/" + gameObjectInfo);
                    ancestor = ancestor.parent;
                }

                Debug.LogErrorFormat("LocalizedText could not find a text or textmesh component on gameObject '{0}' (stringID: '{1}')", gameObjectInfo, stringInfo);
            }
        }
    }
}
