/*
 * Applies one stored radius to all four corners regardless of rect size; setting Radius marks the
 * graphic's vertices dirty so its mesh rebuilds.
 */
using UnityEngine;

namespace UnityEngine.UI.ProceduralImage
{
    [ModifierID("Uniform")]
    public class UniformModifier : ProceduralImageModifier
    {
        [SerializeField]
        private float radius;

        public float Radius { get => radius; set { radius = value; _Graphic.SetVerticesDirty(); } }

        public override Vector4 CalculateRadius(Rect imageRect)
        {
            float r = radius;
            return new Vector4(r, r, r, r);
        }
    }
}
