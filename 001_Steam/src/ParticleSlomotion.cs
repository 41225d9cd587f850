/*
 * In every LateUpdate the live particles are copied out, edited and written back. Particles inside
 * SlomotionSphere get their velocity scaled by SlomotionScale and their lifetime stretched. All
 * others get the full velocity back from the Custom1 stream, which serves as each particle's base
 * velocity.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleSlomotion : MonoBehaviour
{
  public float     SlomotionScale = 0.2f;
  public Transform SlomotionSphere;
  private ParticleSystem _particleSystem;
  private ParticleSystem.Particle[] _particles;
  private List<Vector4> _customData;

  void Start()
  {
    _particleSystem = GetComponent<ParticleSystem>();
    // The buffers are sized once from maxParticles, so GetParticles can return every live particle
    // without allocating a new array each frame.
    _particles      = new ParticleSystem.Particle[_particleSystem.main.maxParticles];
    _customData     = new List<Vector4>(_particleSystem.main.maxParticles);
  }

  void LateUpdate()
  {
    // Adding deltaTime × (1 − scale) makes a particle age at the scaled rate. With scale 0.2 and a
    // delta of 0.1, the normal 0.1 loss minus the 0.08 added nets 0.02.
    float        multiplier   = Time.deltaTime * (1 - SlomotionScale);
    int          numAlive     = _particleSystem.GetParticles(_particles);
    
    _particleSystem.GetCustomParticleData(_customData, ParticleSystemCustomData.Custom1);
    
    for (int i = 0; i < numAlive; i++)
    {
      var worldPos = transform.TransformPoint(_particles[i].position);
      // A squared distance under 0.25 in the sphere's local space means within radius 0.5, so the
      // transform's scale sets the zone size.
      if (Vector3.SqrMagnitude(SlomotionSphere.InverseTransformPoint(worldPos)) < 0.25f && SlomotionSphere.gameObject.activeSelf)
      {
        _particles[i].velocity = _customData[i] * SlomotionScale;
        _particles[i].remainingLifetime += multiplier;
      }
      else
      {
        _particles[i].startColor = Color.white;
        _particles[i].velocity = _customData[i];
      }
    }
    
    // Only numAlive entries are written back, so the stale buffer tail is ignored.
    _particleSystem.SetParticles(_particles, numAlive);
    _particleSystem.SetCustomParticleData(_customData, ParticleSystemCustomData.Custom1);
  }
}
