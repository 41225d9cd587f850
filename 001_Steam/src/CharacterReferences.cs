/*
 * Inspector references for a character's Spine skeleton, ghosts, render and hitbox meshes, hitbox
 * colliders, and the transforms used for arm aiming.
 */
using Spine;
using Spine.Unity;
using Spine.Unity.MeshGeneration;
using Spine.Unity.Modules;
using UnityEngine;
using UnityEngine.Serialization;
using TouchScript;

public class CharacterReferences : MonoBehaviour {

  [Header("Animation")]
  public SkeletonAnimation SkeletonAnimation;
  public SkeletonGhost[] Ghosts;
  public MeshFilter[] Parts;
  public MeshRenderer[] RenderParts;

  [Header("OwnCollider")]
  public MeshFilter[] HitboxParts;
  public SkeletonPartsRenderer[] HitboxPartsRenderer;

  /// <summary>
  /// Unity does not serialize jagged arrays, so this field is never saved from the inspector and
  /// can only be filled at runtime.
  /// </summary>
  public int[][] HitboxMeshIndices;

  [Header("Collider")]
  public PolygonCollider2D[] HitBoxes;

  [Header("Aiming")]
  public Transform ArmRoot;
  /// <summary>
  /// Both IK fields keep data saved under their former names.
  /// </summary>
  [FormerlySerializedAs("TargetBone")] public Transform IKArm;
  [FormerlySerializedAs("TargetHand")] public Transform IKHand;

}
