using Quantum;
using UnityEngine;

/// <summary>
/// Local particle effect for a particle entity.
/// </summary>
[LocalComponent(entityTypes:EntityTypes.ParticleEffect, persistent: true)]
public class LocalParticleEffect
{
  public int AssetObjectID;
  public ParticleSystems Systems;
}
