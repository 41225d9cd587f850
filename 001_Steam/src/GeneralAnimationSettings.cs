/*
 * Shared animation values: slide speed, pitch and volume ranges, tweens for the slow-motion sphere
 * and character selection, and story-mode walker speeds.
 */
using UnityEngine;

public class GeneralAnimationSettings : ScriptableObject {

  [Header("Audio")]
  public float MinSlideSpeed;
  public float MaxSlideSpeed;
  public float MinSlidePitch;
  public float MaxSlidePitch;
  public float MinSlideVolume;
  public float MaxSlideVolume;

  [Header("SlomotionSphere")]
  public MSLib.TweenSettings SlomotionSphere;

  [Header("CharacterSelection")]
  public MSLib.TweenSettings GateTween;
  public MSLib.TweenSettings ExitArrow;

  [Header("Story mode")]
  public float WalkerWalkSpeed;
  public float WalkerRunSpeed;

}
