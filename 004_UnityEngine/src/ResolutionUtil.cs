/*
 * Finds the resolution nearest the requested size by squared distance in width and height,
 * returning -1 for an empty array.
 */
using UnityEngine;

public static class ResolutionUtil {
  public static int IndexOfClosestResolution(this Resolution[] resolutions, int width, int height) {
    int index = -1;
    float closestMagnitude = float.MaxValue;
    
    for (int i = 0; i < resolutions.Length; i++) {
      var resolution = resolutions[i];
      var magnitude = MathUtil.Square(width - resolution.width) + MathUtil.Square(height - resolution.height);
      // Strict comparison keeps the earlier entry on ties; 1600x900 against 1920x1080 scores
      // 320²+180²=134800.
      if (magnitude < closestMagnitude) {
        closestMagnitude = magnitude;
        index = i;
      }
    }

    return index;
  }
}
