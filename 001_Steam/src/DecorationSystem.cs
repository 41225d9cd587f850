using UnityEngine;

/// <summary>
/// The level's clouds drift by their speed; one that leaves the right of the camera's view comes back on its left.
/// </summary>
public static class DecorationSystem
{
  public static void UpdateClouds(LocalComponents localComponents, float deltaTime)
  {
    var camera = Camera.main;
    foreach (var cloud in localComponents.CloudComponents)
    {
      var position = cloud.Transform.position;
      position.x += cloud.Speed * deltaTime;
      if (camera != null)
      {
        var halfView = camera.orthographicSize * camera.aspect + cloud.HalfWidth;
        var cameraX = camera.transform.position.x;
        if (position.x > cameraX + halfView) position.x = cameraX - halfView;
      }
      cloud.Transform.position = position;
    }
  }
}
