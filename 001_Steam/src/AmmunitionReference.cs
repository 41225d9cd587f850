/*
 * Inspector references for an ammunition pickup: its Spine animation, its collider, sprites for
 * the normal and disabled states, and a respawn countdown fill image.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class AmmunitionReference : MonoBehaviour {
  public const float COLLIDER_RADIUS = 0.5f;

  public int numberOfShots;

  public float InitialSpawnDelay;

  public SkeletonAnimation Animation;

  public BoxCollider2D Collider;
  public SpriteRenderer AmmunitionSprite;
  public Image RespawnCountDownFill;
  public SpriteRenderer DisabledAmmunitionSprite;
}
