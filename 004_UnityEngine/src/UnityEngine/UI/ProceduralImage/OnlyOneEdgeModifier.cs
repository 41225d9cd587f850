/*
 * Modifier that rounds only the two corners on one chosen side with a single radius, leaving the
 * other two at zero; both setters mark the graphic's vertices dirty.
 */
using UnityEngine;

namespace UnityEngine.UI.ProceduralImage
{
    [ModifierID("Only One Edge")]
    public class OnlyOneEdgeModifier : ProceduralImageModifier
    {
        public enum ProceduralImageEdge { Top = 0, Bottom, Left, Right }

        [SerializeField]
        private float radius;
        [SerializeField]
        private ProceduralImageEdge side;

        public float Radius { get => radius; set { radius = value; _Graphic.SetVerticesDirty(); } }
        public ProceduralImageEdge Side { get => side; set { side = value; _Graphic.SetVerticesDirty(); } }

        /// <summary>
        /// Adjacent components pair up per edge: Top uses x and y, Right y and z, Bottom z and w,
        /// Left w and x, so the four components run in order around the rectangle.
        /// </summary>
        public override Vector4 CalculateRadius(Rect imageRect)
        {
            switch (side)
            {
                case ProceduralImageEdge.Top:
                    return new Vector4(radius, radius, 0, 0);
                case ProceduralImageEdge.Right:
                    return new Vector4(0, radius, radius, 0);
                case ProceduralImageEdge.Bottom:
                    return new Vector4(0, 0, radius, radius);
                case ProceduralImageEdge.Left:
                    return new Vector4(radius, 0, 0, radius);
                // Values outside the four named edges, such as a cast integer 7, give no rounding
                // at all.
                default:
                    return new Vector4(0, 0, 0, 0);
            }
        }
    }
}
