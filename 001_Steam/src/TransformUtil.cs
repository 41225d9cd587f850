using UnityEngine;

public static class TransformUtil
{
  /// <summary>
  /// The same scale on all three axes.
  /// </summary>
  public static void SetLocalScale(Transform transform, float scale)
  {
    transform.localScale = new Vector3(scale, scale, scale);
  }

  /// <summary>
  /// Sets the width and keeps the height.
  /// </summary>
  public static void SetXSize(RectTransform transform, float width)
  {
    transform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
  }
}
