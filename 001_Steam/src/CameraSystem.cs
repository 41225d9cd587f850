using Quantum;
using UnityEngine;

/// <summary>
/// The simulation's CameraSystem with its view part: the main camera takes the simulation's camera position,
/// and the level's backgrounds move against the camera by their speed.
/// </summary>
public class CameraSystem : Quantum.Retimed.Systems.CameraSystem
{
  public static CameraPosition GetCameraPosition(Camera camera)
  {
    return new CameraPosition { Position = camera.transform.position.ToFPVector2(), OrthographicSize = camera.orthographicSize.ToFP() };
  }

  public static void SetCameraPosition(Camera camera, CameraPosition position)
  {
    var z = camera.transform.position.z;
    camera.transform.position = position.Position.ToUnityVector3() + new Vector3(0, 0, z);
    camera.orthographicSize = position.OrthographicSize.AsFloat;
  }

  public static void ApplyCameraPosition(CameraMovement movement, Camera camera, Vector3 shake)
  {
    SetCameraPosition(camera, movement.CurrentPosition.CameraPosition);
    camera.transform.position += shake;
  }

  public static void UpdateBackgrounds(Frame f, LocalComponents localComponents, Camera camera)
  {
    Vector2 cameraPosition = camera.transform.position;
    foreach (var background in localComponents.LevelBackgroundComponents)
    {
      background.Target.position = background.StartPosition + (Vector3) (cameraPosition * background.Speed);
    }
  }
}
