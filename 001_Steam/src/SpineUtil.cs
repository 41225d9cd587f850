using System;
using Spine;
using Spine.Unity;

/// <summary>
/// Skins and animations on Spine skeletons, the way the view's tools set them.
/// </summary>
public static class SpineUtil
{
  public static void SetSkin(SkeletonAnimation animation, string skinName)
  {
    animation.Skeleton.SetSkin(skinName);
    animation.Skeleton.SetSlotsToSetupPose();
  }

  /// <summary>
  /// Poses the skeleton as the animation is at the time; an unknown animation throws unless it is skipped.
  /// </summary>
  public static void PoseSkeleton(Skeleton skeleton, string animationName, float time, bool skipInvalidAnimations = false)
  {
    if (skeleton.Data.FindAnimation(animationName) == null)
    {
      if (skipInvalidAnimations) return;
      throw new ArgumentException("Animation not found: " + animationName);
    }
    skeleton.SetToSetupPose();
    skeleton.Time = time;
    skeleton.UpdateWorldTransform();
  }

  /// <summary>
  /// Plays the animation on track 0, from its offset in seconds, at its speed.
  /// </summary>
  public static TrackEntry SetNewAnimation(SkeletonAnimation animation, AnimationData data)
  {
    var entry = animation.AnimationState.SetAnimation(0, data.Name, data.Loop);
    entry.TimeScale = data.Speed;
    entry.TrackTime = data.Offset;
    return entry;
  }

  /// <summary>
  /// Sets the animation on track 0 if another one plays, then its time to the normalized time (0..1 of its duration)
  /// after its offset; with update the skeleton is updated at once.
  /// </summary>
  public static void EnsureAnimationAndSetPlaybackTime(SkeletonAnimation animation, AnimationData data, float normalizedTime, bool update)
  {
    var entry = animation.AnimationState.GetCurrent(0);
    if (entry == null || entry.Animation.Name != data.Name)
    {
      entry = SetNewAnimation(animation, data);
    }
    entry.TrackTime = data.Offset + normalizedTime * entry.Animation.Duration;
    if (update)
    {
      animation.Update(0);
      animation.LateUpdate();
    }
  }
}
