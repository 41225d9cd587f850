// Stands in for Unity's uGUI package (UnityEngine.UI: Graphic, Image, Text, RawImage, LayoutElement): widgets that hold their values; nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
        public int VerticesDirtyCount { get; private set; }
        public virtual void SetVerticesDirty() => VerticesDirtyCount++;
        public virtual void SetAllDirty() => SetVerticesDirty();
    }
    public class MaskableGraphic : Graphic { public bool maskable = true; }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite, overrideSprite;
        public Type type;
        public float fillAmount = 1;
        public bool preserveAspect;
        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class LayoutElement : Behaviour
    {
        public float minWidth;
    }
}
