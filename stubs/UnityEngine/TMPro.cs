/*
 * Stand-in for the TextMesh Pro plug-in: a text component that keeps its text, font, size and
 * style, and a font asset.
 */
using UnityEngine;

namespace TMPro {

    public enum FontStyles {
        Bold = 1
    }

    public class TextMeshProFont : Object {
        public TextMeshProFont(string name) {
            this.name = name;
        }
    }

    public class TextMeshPro : MonoBehaviour {
        public string text = "";
        public TextMeshProFont font;
        public float fontSize = 36;
        public FontStyles fontStyle;
    }
}
