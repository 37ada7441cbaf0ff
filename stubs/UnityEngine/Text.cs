/*
 * A stand-in for Unity's own Font, Material and TextMesh, Unity UI's Text and TextMeshPro's
 * text components and font asset: they hold what is set on them, nothing is drawn.
 */
namespace UnityEngine
{
    public class Font : Object
    {
        public Font(string name)
        {
            this.name = name;
        }
    }


    public class Material : Object
    {
    }


    public class TextMesh : Component
    {
        public string text { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; }
    }
}


namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; }
        public Font font { get; set; }
        /// <summary>
        /// This starts at 0 in this stub, whereas Unity UI's Text starts at 14.
        /// </summary>
        public int fontSize { get; set; }
    }
}


namespace TMPro
{
    using UnityEngine;

    public class TMP_FontAsset : ScriptableObject
    {
    }


    public abstract class TMP_Text : MonoBehaviour
    {
        public string text { get; set; }
        public TMP_FontAsset font { get; set; }
        public float fontSize { get; set; }
        public Material fontMaterial { get; set; }
    }


    public class TextMeshProUGUI : TMP_Text
    {
    }
}
