/*
 * Every frame that a skeleton is set, SpineUtil is asked to keep AnimationName playing without
 * looping at speed 1 and to set its playback position from AnimationTime. This lets the 0 to 1
 * slider scrub the animation.
 */
using Spine.Unity;
using UnityEngine;

public class SetAnimationTest : MonoBehaviour
{
  public SkeletonAnimation Skeleton;
  public string            AnimationName;
  [Range(0,1)]
  public float             AnimationTime;

  private void Update()
  {
    if (Skeleton != null)
    {
      AnimationData data = new AnimationData()
      {
        Loop   = false,
        Name   = AnimationName,
        Offset = 0,
        Speed  = 1
      };
      SpineUtil.EnsureAnimationAndSetPlaybackTime(Skeleton, data, AnimationTime, false);
    }
  }
}
