/*
 * Inspector buttons drive a SkeletonAnimation: they play AnimationA on a loop, switch to
 * AnimationB, force an update without advancing time, and record track 0 as CSV. While Logging is
 * on, each Update appends one row to an in-memory writer. Turning logging off writes that text to
 * OutputPath and drops the writer, so the next session starts with a fresh header.
 */
using System.IO;
using Quantum.Retimed.Util;
using Sirenix.OdinInspector;
using Spine;
using Spine.Unity;
using TrackEntry = Spine.TrackEntry;
using UnityEngine;

public class SpineTest : MonoBehaviour
{
  public SkeletonAnimation SkeletonAnimation;

  public KeyCode LogginToggleKey;
  
  [ValueDropdown(nameof(GetAnimationNames))]
  public string AnimationA;

  [Range(0, 2)]
  public float TimeA;
    
  [ValueDropdown(nameof(GetAnimationNames))]
  public string AnimationB;
    
  [Range(0, 2)]
  public float TimeB;

  [Range(0, 1)]
  public float Mix;

  [FilePath(
        Extensions          = ".csv",
        RequireExistingPath = false,
        AbsolutePath        = true)]
  public string OutputPath;
  
  public bool Logging;

  private StringWriter contents;

  [Button]
  public void SearchAndAssignSkeletonAnimation()
  {
    SkeletonAnimation = FindObjectOfType<SkeletonAnimation>();
  }
  
  [Button]
  public void SetManaulUpdate()
  {
    SkeletonAnimation.ManualUpdate = true;
  }
  
  [Button]
  public void SetAnimation()
  {
    var data = new AnimationData()
    {
      Loop   = true,
      Name   = AnimationA,
      Offset = 0,
      Speed  = 1
    };
    SpineUtil.SetNewAnimation(SkeletonAnimation, data);

  }
  
  [Button]
  public void ToggleAutoLogging()
  {
    Logging = !Logging;
    if (!Logging  && contents != null)
    {
      PrintLog();
    }
  }

  [Button]
  public void Transition()
  {
    // This uses the same settings as SetAnimation, but for AnimationB with an Offset of 0.5
    // instead of 0.
    var data = new AnimationData()
    {
      Loop   = true,
      Name   = AnimationB,
      Offset = 0.5f,
      Speed  = 1
    };
    SpineUtil.SetNewAnimation(SkeletonAnimation, data);
  }

  private void Update()
  {
    if (Input.GetKeyDown(LogginToggleKey))
    {
      ToggleAutoLogging();
    }
    
    if(Logging)
      Log();
  }

  [Button]
  public void Log()
  {
    // Writes this entry's columns and then recurses into MixingFrom, so one row holds the current
    // entry followed by each entry it is mixing from. A null entry writes the column names
    // instead.
    void WriteTrackEntry(TrackEntry e)
    {
      if (e == null)
      {
        contents.Write($"name, trackTime, trackLast, nextTrackLast, timeScale, mixTime, mixDuration, totalAlpha");
        return;
      }
      contents.Write($"{e.animation.Name}, {e.trackTime}, {e.trackLast}, {e.nextTrackLast}, {e.timeScale}, ");
      contents.Write($"{e.mixTime}, {e.mixDuration}, {e.totalAlpha}");
      if (e.MixingFrom != null)
      {
        contents.Write(", ");
        WriteTrackEntry(e.MixingFrom);
      }
    }

    // Logs nothing while track 0 has no animation.
    var trackEntry = SkeletonAnimation.state.GetCurrent(0);
    if (trackEntry == null) return;
    var mixFrom = trackEntry.MixingFrom;
    
    // The header is written once per writer. It has a Time column and three entry groups, covering
    // the current entry and up to two entries it mixes from.
    if (contents == null)
    {
      contents = new StringWriter();
      contents.Write("Time, ");
      
      WriteTrackEntry(null);
      contents.Write(", ");
      WriteTrackEntry(null);
      contents.Write(", ");
      WriteTrackEntry(null);
      contents.WriteLine();
    }
    contents.Write($"{SkeletonAnimation.skeleton.Time}, ");
    WriteTrackEntry(trackEntry);
    contents.WriteLine();
  }

  [Button]
  public void PrintLog()
  {
    // This expects a recorded log; ToggleAutoLogging only calls it when contents exists. Setting
    // contents to null makes the next Log start a new header.
    File.WriteAllText(OutputPath, contents.ToString());
    contents = null;
    Debug.Log("Finished");
  }
  
  [Button]
  public void Apply()
  {
    // Advancing by zero seconds and then running LateUpdate applies and renders the current state
    // without moving time. This matters once ManualUpdate is set.
    SkeletonAnimation.Update(0);
    SkeletonAnimation.LateUpdate();
  }

  public string[] GetAnimationNames()
  {
    // With no skeleton assigned, the dropdown gets an empty list instead of failing.
    if (SkeletonAnimation == null)
    {
      return new string[0];
    }

    return SkeletonAnimation.SkeletonDataAsset.GetSkeletonData(false).Animations.ToArray().Select(a => a.Name);
  }
}
