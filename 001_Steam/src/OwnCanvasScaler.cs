using UnityEngine;

/// <summary>
/// The UI's scale factor, shared by all canvases; CameraAspectRatio sets it from the window size.
/// </summary>
public class OwnCanvasScaler : MonoBehaviour
{
  public static float GlobalScaleFactor = 1;
}
