/*
 * Start records where the target and camera begin. Each Update then places the target from how far
 * the camera has moved and how much it has zoomed since then.
 */
using UnityEngine;

public class ParalaxTest : MonoBehaviour
{
  public float       Speed = 1f;
  public Transform   Target;
  public Camera      Camera;

  public Vector3     StartPosition;
  public Vector3     StartScale;
  public Vector3     CameraStartPosition;
  public float       CameraStartScale;
  
  private void Start()
  {
    StartPosition       = Target.position;
    StartScale          = Target.localScale;
    CameraStartPosition = Camera.transform.position;
    CameraStartScale    = Camera.orthographicSize;
  }

  void Update()
  {
    // The target's starting offset from the camera is what the locked branch keeps.
    Vector3 targetOffset     = StartPosition               - CameraStartPosition;
    Vector3 cameraOffset     = Camera.transform.position   - CameraStartPosition;
    float   scale            = Camera.orthographicSize / CameraStartScale;
    cameraOffset.z = 0;
    
    // At Speed 1 the target follows the camera, and its offset and scale grow with the zoom ratio;
    // orthographic size going from 5 to 10 doubles both. Otherwise it moves by a fraction of the
    // camera's travel: at Speed 0.5, with the camera 4 units right, it moves 2 units right.
    // Zeroing z keeps its depth.
    if (Speed > 0.99f)
    {
      Target.position   = Camera.transform.position + targetOffset * scale;
      Target.localScale = StartScale * scale;
    }
    else
    {
      Target.position = StartPosition + cameraOffset * Speed;
    }
  }
}
