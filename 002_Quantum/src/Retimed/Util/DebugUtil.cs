using System.Text;

namespace Quantum.Retimed.Util {
    public static class DebugUtil {
        public static string ToDebugString(int[] values) {
            return "[" + string.Join(", ", values) + "]";
        }

        /// <summary>
        /// One bracketed row per first index.
        /// </summary>
        public static string ToDebugString(int[,] values) {
            var builder = new StringBuilder();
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
    }
}
