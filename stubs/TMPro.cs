// Stand-in for TextMesh Pro (TMPro): texts in the world and on the screen.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text = "";
        public Color color;
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text
    {
        public RectTransform rectTransform => (RectTransform)transform;
    }
}
