/*
 * Sound effect asset pairing Quantum settings with Unity playback data: clips, a mixer group, and
 * volume and pitch bounds. Reset and the Id lookup work as in the other settings assets.
 */
using UnityEngine;
using Quantum;
using System;
using UnityEngine.Audio;

[CreateAssetMenu(menuName = "Quantum/Assets/SoundEffect", order = 19)]
public class SoundEffectAsset : AssetBase {
  public SoundEffect Settings;
  
  public override AssetObject AssetObject => Settings;
  public override void Reset() {
    if (Settings == null) {
      Settings = new SoundEffect();
    }
    if (String.IsNullOrEmpty(Settings.Guid)) {
      Settings.Guid = System.Guid.NewGuid().ToString().ToLowerInvariant();
    }
  }
  [NotNull]
  public AudioClip[] Clips;
  public AudioMixerGroup Group;
  [NonSerialized]
  public float[] ClipLastPlayed;
  /// <summary>
  /// All four volume and pitch bounds default to 1.
  /// </summary>
  public float MinVolume = 1;
  public float MaxVolume = 1;
  public float MinPitch = 1;
  public float MaxPitch = 1;
}

public static class SoundEffectAssetExts {
  public static SoundEffectAsset GetUnityAsset(this SoundEffect data) {
    if (data != null) {
      return UnityDB.FindAsset<SoundEffectAsset>(data.Id);
    }
    return null;
  }
}
