/*
 * Sound and particle effects for one region, covering footsteps, landing, jumping and bullet
 * impacts, plus a DecoilReferences prefab.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class EffectRegionSettings : ScriptableObject {

  [InlineEditor]
  public SoundEffectSetting FootStepSound;
  [InlineEditor]
  public SoundEffectSetting LangingSound;
  [InlineEditor]
  public SoundEffectSetting JumpSound;
  /// <summary>
  /// Destroy and bounce impacts each get their own sound, but only destroy has a particle effect.
  /// </summary>
  [InlineEditor]
  public SoundEffectSetting BulletImpactDestroySound;
  [InlineEditor]
  public SoundEffectSetting BulletImpactBounceSound;

  public ParticleSystems FootStepEffect;
  public ParticleSystems LandingEffect;
  public ParticleSystems BulletImpactDestroyEffect;

  public DecoilReferences Decoil;

}
