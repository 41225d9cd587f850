/*
 * Adds a flyer's Spine animation, boost and propeller effects, root and leg transforms, and angle
 * multipliers to the shared enemy references.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.Serialization;

public class FlyerReferences : EnemyReferences {
    public SkeletonAnimation Animation;
    public GameObject BoostParticle;
    public AudioSource PropellerSound;
    public Transform Root;
    public Transform RightLeg;
    public Transform LeftLeg;
    public float RootAngleMultiplier;
    public float InnerLegMultiplier;
    public float OuterLegMutiplier;
    [FormerlySerializedAs("LegLerp")]
    public float RotationSmooth;
}
