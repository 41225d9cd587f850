/*
 * Formats int arrays as bracketed text for logging and outlines a fixed-point 2D box with four
 * debug rays; the methods keep no state and can be called in any order.
 */
using System.Text;
using Photon.Deterministic;

namespace Quantum.Retimed.Util {
    public static class DebugUtil {
        public static string ToDebugString(int[] values) {
            // string.Join puts a comma and a space between items, so {1, 2, 3} gives "[1, 2, 3]".
            return "[" + string.Join(", ", values) + "]";
        }

        /// <summary>
        /// One bracketed row per first index.
        /// </summary>
        public static string ToDebugString(int[,] values) {
            var builder = new StringBuilder();
            // Rows follow one another with no separator, so {{1, 2}, {3, 4}} gives "[1, 2][3, 4]".
            for (int x = 0; x < values.GetLength(0); x++) {
                builder.Append('[');
                for (int y = 0; y < values.GetLength(1); y++) {
                    if (y > 0) builder.Append(", ");
                    builder.Append(values[x, y]);
                }
                builder.Append(']');
            }
            return builder.ToString();
        }

        /// <summary>
        /// Draws the bounds' outline with debug rays (seen only where the engine draws them).
        /// </summary>
        public static void DrawBounds(FPBounds2D bounds, ColorRGBA color) {
            var min = bounds.Min;
            var size = bounds.Size;
            // Two rays leave Min along the bottom and left edges, and two leave Max back along the
            // top and right edges, which closes the rectangle.
            Draw.Ray(min, new FPVector2(size.X, 0), color);
            Draw.Ray(min, new FPVector2(0, size.Y), color);
            Draw.Ray(bounds.Max, new FPVector2(-size.X, 0), color);
            Draw.Ray(bounds.Max, new FPVector2(0, -size.Y), color);
        }
    }
}
