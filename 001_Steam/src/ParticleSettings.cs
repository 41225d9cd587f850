/*
 * Particle systems for air jumps, bullet destruction and muzzle flashes.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class ParticleSettings : ScriptableObject {

  public ParticleSystems AirJump;
  public ParticleSystems BulletDestroy;
  public ParticleSystems MuzzleFlash;

}
