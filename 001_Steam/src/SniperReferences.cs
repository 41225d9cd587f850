/*
 * Sniper additions to the enemy references: aim line, animation, cannon root and shoot timing.
 */
using Spine.Unity;
using UnityEngine;

public class SniperReferences : EnemyReferences {
    public LineRenderer AimLine;
    public SkeletonAnimation Animation;
    public Transform CanonRoot;
    public float ShootTimeStamp;
    public float ShootAnimationDuration;
}
