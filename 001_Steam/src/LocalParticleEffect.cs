/*
 * Local data for the slow motion particle effect entity: an asset object ID and its particle
 * systems.
 */
using Quantum;
using UnityEngine;

[LocalComponent(type: EntityTypes.SlowmotionParticleEffect, generateInitializer: true)]
public class LocalParticleEffect
{
  public int AssetObjectID;
  public ParticleSystems Systems;
}
