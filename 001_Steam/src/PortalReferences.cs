/*
 * Portal scene references: its moving platform, its collider and its inner and outer camera target
 * colliders.
 */
using UnityEngine;

public class PortalReferences : MonoBehaviour
{
  public MovingPlatformReference MovingPlatform;
  public Collider2D Collider;
  public Collider2D InnerCameraTarget;
  public Collider2D OuterCameraTarget;
}
