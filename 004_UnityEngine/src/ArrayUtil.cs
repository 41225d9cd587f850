using System;

namespace Quantum.Retimed.Util {
  public static class ArrayUtil {
    public static void SetArray<T>(T[] array, int start, int count, T value) {
      for (int i = start; i < start + count; i++) {
        array[i] = value;
      }
    }

    /// <summary>
    /// Grows the array to exactly the given size, keeping its items; a smaller size leaves it as it is.
    /// </summary>
    public static void EnlargeArray<T>(ref T[] array, int size) {
      if (array.Length < size) {
        Array.Resize(ref array, size);
      }
    }

    public static bool Equal<T>(T[] a, T[] b) {
      return a.AsSpan().SequenceEqual(b);
    }

    public static T[] CloneArray<T>(T[] array) {
      return (T[])array.Clone();
    }

    public static unsafe string GetStringFromCharArray(char* chars, int length) {
      return new string(chars, 0, length);
    }
  }
}
