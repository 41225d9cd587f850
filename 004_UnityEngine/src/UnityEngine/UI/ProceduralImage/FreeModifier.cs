/*
 * Modifier whose corner radii are a stored Vector4 returned unchanged, ignoring the image rect;
 * setting Radius marks the graphic's vertices dirty so its mesh rebuilds.
 */
using UnityEngine;

namespace UnityEngine.UI.ProceduralImage
{
    [ModifierID("Free")]
    public class FreeModifier : ProceduralImageModifier
    {
        [SerializeField]
        private Vector4 radius;

        public Vector4 Radius
        {
            get => radius;
            set
            {
                radius = value;
                _Graphic.SetVerticesDirty();
            }
        }

        public override Vector4 CalculateRadius(Rect imageRect)
        {
            return radius;
        }
        
        /// <summary>
        /// Clamps each component to zero or above whenever the Inspector validates it, so -3
        /// becomes 0.
        /// </summary>
        protected void OnValidate()
        {
            radius.x = Mathf.Max(0, radius.x);
            radius.y = Mathf.Max(0, radius.y);
            radius.z = Mathf.Max(0, radius.z);
            radius.w = Mathf.Max(0, radius.w);
        }
    }
}
