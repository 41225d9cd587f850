/*
 * Gives all four corners half the shorter side, so a 200 by 80 rect gets 40 everywhere.
 */
using UnityEngine;

namespace UnityEngine.UI.ProceduralImage
{
    [ModifierID("Round")]
    public class RoundModifier : ProceduralImageModifier
    {
        public override Vector4 CalculateRadius(Rect imageRect)
        {
            float r = Mathf.Min(imageRect.width, imageRect.height) * 0.5f;
            return new Vector4(r, r, r, r);
        }
    }
}
