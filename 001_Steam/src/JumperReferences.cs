/*
 * Adds a jumper's Spine animation and jump timing values to the enemy references.
 */
using Spine.Unity;
using UnityEngine;

public class JumperReferences : EnemyReferences {
    public SkeletonAnimation Animation;
    public float JumpAnimationDuration;
    public float JumpStartTimeStamp;
    public float LandTimeStamp;
}
