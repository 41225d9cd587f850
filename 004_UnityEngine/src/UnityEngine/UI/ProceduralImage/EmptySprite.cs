/*
 * Loads one sprite from Resources on the first Get and caches it; IsEmptySprite compares a given
 * sprite to that cached one by equality.
 */
using UnityEngine;

namespace UnityEngine.UI.ProceduralImage
{
    public static class EmptySprite
    {
        private static Sprite instance;
        public static Sprite Get()
        {
            if (instance == null) instance = Resources.Load<Sprite>("procedural_ui_image_default_sprite");
            return instance;
        }
        public static bool IsEmptySprite(Sprite s)
        {
            if (Get() == s) return true;
            return false;
        }
    }
}
