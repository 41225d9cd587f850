using Quantum;
using UnityEngine;

/// <summary>
/// The simulation's BulletSystem with its view part: each bullet's view follows its entity.
/// </summary>
public class BulletSystem : Quantum.Retimed.Systems.BulletSystem
{
  public static readonly int TintColor = Shader.PropertyToID("_TintColor");

  public static unsafe void ApplyVisuals(Frame f, LocalComponents localComponents)
  {
    var bullets = f.GetAllBullets();
    while (bullets.Next())
    {
      var bullet = bullets.Current;
      var reference = localComponents.GetLocalBullet(bullet->EntityRef).Reference;
      if (reference != null)
      {
        reference.transform.SetPositionAndRotation(bullet->Transform2D.Position.ToUnityVector3(), bullet->Transform2D.Rotation.ToUnityQuaternion());
      }
    }
  }
}
