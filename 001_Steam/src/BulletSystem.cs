using Quantum;
using UnityEngine;

/// <summary>
/// The simulation's BulletSystem with its view part: each bullet's view follows its entity and
/// its lines draw the bullet's trail.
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
      if (reference == null)
      {
        continue;
      }

      reference.transform.SetPositionAndRotation(bullet->Transform2D.Position.ToUnityVector3(), bullet->Transform2D.Rotation.ToUnityQuaternion());
      // Each line draws one segment of the trail; a segment starts at its recorded index (the first at 0).
      var component = &bullet->BulletComponent;
      for (int i = 0; i < reference.LineRenderers.Length; i++)
      {
        var line  = reference.LineRenderers[i];
        var start = i == 0 ? 0 : i < component->SegmentIndexCount ? *component->SegmentIndicies(i) : component->PositionCount;
        var end   = i + 1 < component->SegmentIndexCount ? *component->SegmentIndicies(i + 1) : component->PositionCount;
        line.positionCount = Mathf.Max(0, end - start);
        for (int j = start; j < end; j++)
        {
          line.SetPosition(j - start, component->Positions(j)->ToUnityVector3());
        }
      }
    }
  }
}
