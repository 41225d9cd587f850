/*
 * Maps character animation states to AnimationData and holds the PistelIK values for arm aiming.
 */
using System;
using System.Collections.Generic;
using Quantum;
using UnityEngine;
using UnityEngine.Serialization;

public class CharacterAnimationSettings : ScriptableObject {
  [Serializable]
  public enum CharacterAnimationState {
    Idle,
    Run,
    Duck,
    GroundSlide,
    Jump,
    Fall,
    Land,
    Slide,
    Ledge,
    LedgeJump,
    Die,
    Victory,
    Dash
  }

  /// <summary>
  /// FormerlySerializedAs("NewAnimations") keeps list data that was saved under the old name, and
  /// EnumList ties the list to CharacterAnimationState.
  /// </summary>
  [FormerlySerializedAs("NewAnimations"), EnumList(typeof(CharacterAnimationState))]
  public List<AnimationData> Animations;

  [Header("PistelIK")]
  public float DistanceMultipliers;
  public AnimationCurve RistDistance;

  public Vector2 RootOffset;
  public Vector2 AimOffset;

}
