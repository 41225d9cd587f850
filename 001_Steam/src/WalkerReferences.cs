/*
 * Adds a walker's Spine animation, run sound, and stun, charge and run particles to the enemy
 * references; StunParticle still loads data saved as StunnParticle.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.Serialization;

public class WalkerReferences : EnemyReferences {
    public SkeletonAnimation Animation;
    [FormerlySerializedAs("StunnParticle")]
    public GameObject StunParticle;
    public AudioSource RunSound;
    public Vector3 StunParticleRotation;
    public GameObject ChargeParticle;
    public GameObject RunParticle;
}
