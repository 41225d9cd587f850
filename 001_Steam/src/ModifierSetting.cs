/*
 * Game rule toggles for bullet and icicle kills and slowing, bullet collision and bounce behavior,
 * and ammunition respawn and gifting.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class ModifierSetting : ScriptableObject {

  [Header("Bullet Kill")]
  public bool AllowBulletTeamKill;

  /// <summary>
  /// Names such as Suecide are serialized field names, and renaming them without
  /// FormerlySerializedAs drops saved values.
  /// </summary>
  public bool AllowBulletSuecide;
  public bool SlowOwnBullet;

  public bool SlowTeamBullet;

  [Header("Icicle Kill")]
  public bool AllowIcicleTeamKill;

  public bool AllowIcicleSuecide;
  public bool SlowOwnIcicle;

  public bool SlowTeamIcicle;

  [Header("BulletCollision")]
  public int BulletBounceCount;
  public bool IgnoreBulletTeamCollision;
  public CollisionType BulletWallCollisionType;
  public CollisionType BulletBulletCollisionType;
  public float BulletSpeedChangeOnWallBounce;
  public float BulletSpeedChangeOnBulletBounce;

  [Header("Ammunition")]
  [ListDrawerSettings(DraggableItems = false, ShowIndexLabels = true)]
  public int[] AmmunitionRespawnDurations;
  public bool GiftAmmunition;
  public float AmmunitionGiftDuration;

}
