/*
 * Holds the open and idle animation data for ammunition.
 */
using UnityEngine;

public class AmmunitionSettings : ScriptableObject {

  public AnimationData OpenAnimation;
  public AnimationData IdleAnimation;

}
