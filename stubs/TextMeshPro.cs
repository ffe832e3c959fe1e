// Stand-in for TextMeshPro: a text component that keeps its text, font, style and size.
using UnityEngine;

namespace TMPro
{
    public enum FontStyles { Normal, Bold }

    public class TextMeshProFont : Object { }

    public class TextMeshPro : Behaviour
    {
        public string text = "";
        public TextMeshProFont font;
        public FontStyles fontStyle;
        public float fontSize = 10f;
    }
}
