/*
 * Inspector references for an icicle: droppable part, colliders, danger trigger, broken pieces and
 * growth animation.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class IcicleReferences : MonoBehaviour {

  public Transform Droppable;
  public SpriteRenderer Renderer;
  public PolygonCollider2D Collider;
  public PolygonCollider2D DeathCollider;
  public BoxCollider2D WallCollider;
  public BoxCollider2D DangerTrigger;

  /// <summary>
  /// Parent object for the broken pieces, whose rigidbodies and renderers are listed below.
  /// </summary>
  public GameObject BrokenRoot;
  public Rigidbody2D[] BrokenRigidbodies;
  public SpriteRenderer[] BrokenRenderers;

  public SkeletonAnimation GrowthAnimation;

}
