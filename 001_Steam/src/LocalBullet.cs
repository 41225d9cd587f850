/*
 * Local bullet data tied to the bullet component: a reference and a non-synced wall bounce counter
 * that Reset sets to -1.
 */
using Quantum;
using UnityEngine;

[LocalComponent(type: ComponentTypes.BulletComponent, generateInitializer: true)]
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
