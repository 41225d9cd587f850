/*
 * MonoBehaviour grouping particle systems from child objects under one particle type.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class ParticleSystems : MonoBehaviour
{
  [ChildGameObjectsOnly, NotNull]
  public ParticleSystem[] Systems;
  public ParticleType Type;
}
