/*
 * Pairs particle effect settings with a ParticleSystems prefab exposed through ISettingsPrefab.
 * Reset supplies missing settings and a fresh GUID, and the extension resolves this asset by the
 * settings' Id.
 */
using UnityEngine;
using Quantum;
using System;

[CreateAssetMenu(menuName = "Quantum/Assets/ParticleEffect", order = 16)]
public class ParticleEffectAsset : AssetBase, EnemyReferences.ISettingsPrefab<ParticleSystems> {
  public ParticleEffect Settings;
  public ParticleSystems Particle;
  
  public override AssetObject AssetObject => Settings;
  public override void Reset() {
    if (Settings == null) {
      Settings = new ParticleEffect();
    }
    if (String.IsNullOrEmpty(Settings.Guid)) {
      Settings.Guid = System.Guid.NewGuid().ToString().ToLowerInvariant();
    }
  }
  /// <summary>
  /// Returns the serialized Particle field as is, so it is null when nothing was assigned.
  /// </summary>
  public ParticleSystems GetPrefab { get { return Particle; } }
}

public static class ParticleEffectAssetExts {
  public static ParticleEffectAsset GetUnityAsset(this ParticleEffect data) {
    if (data != null) {
      return UnityDB.FindAsset<ParticleEffectAsset>(data.Id);
    }
    return null;
  }
}
