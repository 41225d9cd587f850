/*
 * Defines a base character skin: its name, prefix, weapon sprite, prefab, animation settings,
 * death effects, room, subskins, default skin IDs and end-screen skeletons.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Serialization;
using Sirenix.OdinInspector;

[Serializable]
public class CharacterBaseSkinSettings : ScriptableObject {
  public string Name;
  public string SkinPrefix;
  public Sprite Weapon;
  public CharacterReferences CharacterPrefab;
  public CharacterAnimationSettings AnimationSettings;
  public SoundEffectSetting DeathSound;
  public ParticleSystems DeathParticle;

  public GameObject Room;

  /// <summary>
  /// InlineEditor edits subskins in place, and the former name "_subskins" keeps older serialized
  /// data.
  /// </summary>
  [InlineEditor, FormerlySerializedAs("_subskins")]
  public Subskin[] Subskins;
  public int DefaultColorSkinID;
  public int DefaultTeamSkinID;

  public SkeletonAnimation EndscreenBody;
  public SkeletonAnimation EndscreenHead;

}
