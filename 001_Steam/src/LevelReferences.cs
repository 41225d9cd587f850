/*
 * Holds the level scene's view objects as arrays filled in the inspector, which view code reads by
 * position. The two nested classes pair a grass root with its own sway settings, and a Spine
 * animation with a transform.
 */
using System;
using Spine.Unity;
using UnityEngine;

namespace DepricatedRetimed.References
{
  /// <summary>
  /// The level scene's view objects. MovingPlatforms, Teleporters, Icicles and AmmunitionReferences are
  /// ordered like the simulation's settings and entity indices.
  /// </summary>
  public class LevelReferences : MonoBehaviour
  {
    [Serializable]
    public class SimpleGrassRoot
    {
      public Transform Root;
      public float Frequency;
      public float Intensity;
    }

    [Serializable]
    public class SlomotionAnimationReference
    {
      public SkeletonAnimation Animation;
      public Transform Position;
    }

    /// <summary>
    /// Each array starts empty rather than null, so a loop over a kind the level doesn't use runs
    /// zero times instead of failing.
    /// </summary>
    public LevelBackground[] Backgrounds = new LevelBackground[0];
    public Cloud[] Clouds = new Cloud[0];
    public EffectRegionReference[] EffectRegions = new EffectRegionReference[0];
    public IcicleReferences[] Icicles = new IcicleReferences[0];
    /// <summary>
    /// Simple roots carry their own frequency and intensity, while dynamic roots are bare
    /// transforms.
    /// </summary>
    public SimpleGrassRoot[] SimpleGrasRoots = new SimpleGrassRoot[0];
    public Transform[] DynamicGrasRoots = new Transform[0];
    public Renderer[] SlomotionMaterials = new Renderer[0];
    public SlomotionAnimationReference[] Animations = new SlomotionAnimationReference[0];
    public Animation[] UnityAnimations = new Animation[0];
    public MovingPlatformReference[] MovingPlatforms = new MovingPlatformReference[0];
    public Teleporter[] Teleporters = new Teleporter[0];
    public AmmunitionReference[] AmmunitionReferences = new AmmunitionReference[0];
  }
}
