// Stands in for TextMeshPro (TMPro): text components that hold their text and colour; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public string text = "";
        public bool richText = true;
    }
    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
    public class TMP_SpriteAsset : ScriptableObject { }
}
