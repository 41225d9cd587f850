using Quantum;
using UnityEngine;

/// <summary>
/// Local view for a bullet.
/// </summary>
[LocalComponent(componentTypes: ComponentTypes.Bullet, persistent: true)]
public class LocalBullet
{
  public BulletReference Reference;

  [NonSynced]
  public int ApplyedWallBounceLeft;

  public void Reset()
  {
    ApplyedWallBounceLeft = -1;
  }
}
