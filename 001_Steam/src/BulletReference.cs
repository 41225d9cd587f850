/*
 * Inspector references for a bullet object: its sprite, line renderers, colliders and ripple
 * particle effect.
 */
using Quantum;
using UnityEngine;
using UnityEngine.Serialization;

public class BulletReference : MonoBehaviour {

  /// <summary>
  /// FormerlySerializedAs keeps references saved under the old field name.
  /// </summary>
  [FormerlySerializedAs("SlomotionTrigger")]
  public BoxCollider2D DangerTrigger;
  public SpriteRenderer Renderer;
  public LineRenderer[] LineRenderers;
  public CircleCollider2D Collider;
  public UnityEngine.Collider2D NearMissCollider;

  public ParticleSystem RippleEffect;

}
