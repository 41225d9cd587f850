using UnityEngine;

/// <summary>
/// The backdrop that menu masks currently clip against.
/// </summary>
public static class BackgroundMask
{
  public static RectTransform MaskTarget;
}
