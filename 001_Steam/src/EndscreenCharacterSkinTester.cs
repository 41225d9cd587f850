/*
 * Sets a named Spine skin on the skeleton, or the same name with "WithCrown" appended. Any
 * exception is logged together with the inputs instead of being thrown.
 */
using System;
using Quantum;
using Spine;
using Spine.Unity;
using UnityEngine;
using Skin = Spine.Skin;
using TrackEntry = Spine.TrackEntry;

public class EndscreenCharacterSkinTester : MonoBehaviour
{
  public SkeletonAnimation Skeleton;
  public AssetsReferences  Assets;

  void ApplySkin(string skinName, bool enableCrown)
  {
    try
    {
      // The skin is cleared and the skeleton reinitialized before the new skin is set, so the new
      // skin starts from a fresh skeleton.
      Skeleton.skeleton.SetSkin((Skin)null);
      Skeleton.Initialize(true);
      if (enableCrown)
      {
        skinName += "WithCrown";
      }

      Skeleton.skeleton.SetSkin(skinName);
    }
    catch (Exception e)
    {
      Debug.LogErrorFormat("skin name {0}, enableCrown {1} failed", skinName, enableCrown);
      Debug.LogException(e);
    }
  }
  
}
