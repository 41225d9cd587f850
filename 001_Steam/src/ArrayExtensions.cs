using System;

namespace Quantum.Retimed.Util
{
  public static class ArrayExtensions
  {
    public static TResult[] Select<T, TResult>(this T[] array, Func<T, TResult> selector)
    {
      var result = new TResult[array.Length];
      for (int i = 0; i < array.Length; i++)
      {
        result[i] = selector(array[i]);
      }
      return result;
    }

    /// <summary>
    /// Formats each element with the format, e.g. "{0} min".
    /// </summary>
    public static string[] ToStringArray<T>(this T[] array, string format)
    {
      var result = new string[array.Length];
      for (int i = 0; i < array.Length; i++)
      {
        result[i] = string.Format(format, array[i]);
      }
      return result;
    }

    /// <summary>
    /// Index of the element whose difference is smallest in size; the earlier one wins a tie, and
    /// an empty array gives -1.
    /// </summary>
    public static int IndexOfClosestMatch<T>(this T[] array, Func<T, float> difference)
    {
      int index = -1;
      float closest = float.MaxValue;
      for (int i = 0; i < array.Length; i++)
      {
        float distance = Math.Abs(difference(array[i]));
        if (distance < closest)
        {
          closest = distance;
          index = i;
        }
      }
      return index;
    }
  }
}
