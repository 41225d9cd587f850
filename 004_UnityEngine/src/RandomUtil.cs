using UnityEngine;

public static class RandomUtil {
  // Custom Random value, so we can change the implementation if necessary.
  // This may also be necessary if this is a deterministic game without rollback support.
  public static bool RandomBool() => Random.value < 0.5f;
  /// <summary>
  /// Expects percentage in 0..1. A value of 0 never returns true, and 1 or more always does.
  /// </summary>
  public static bool RandomBool(float percentage) => Random.value < percentage;

  public static int RandomInt() => Random.Range(int.MinValue, int.MaxValue);

  // Exclude a value
  public static int Range(int min, int max, int exclude) {
    var value = Random.Range(min, max - 1);
    if (value >= exclude)
      value++;
    return value;
  }

  // Exclude a list of values
  public static int Range(int min, int max, int[] exclude) {
    return Range(min, max, exclude, exclude.Length);
  }

  // Exclude an ordered list of values.
  public static int Range(int min, int max, int[] exclude, int excludeCount) {
    int value = Random.Range(min, max - excludeCount);
    int indexInArray = 0;
    for (int i = 0; i < excludeCount; i++) {
      if (exclude[i] <= value + indexInArray) {
        indexInArray++;
      }
    }
    return value + indexInArray;
  }

  /// <summary>
  /// Unity's integer Range excludes its max, so any index can be drawn. An empty array throws.
  /// </summary>
  public static T RandomElement<T>(this T[] array) {
    return array[Random.Range(0, array.Length)];
  }

  // Fisher yates shuffle
  public static void Shuffle<T>(T[] array, int startIndex, int length) {
    // The last slot is skipped because it could only swap with itself. j includes i so every
    // permutation is equally likely.
    for (int i = startIndex; i < startIndex + length - 1; i++) {
      int j = Random.Range(i, startIndex + length);
      T tmp = array[i];
      array[i] = array[j];
      array[j] = tmp;
    }
  }
}
