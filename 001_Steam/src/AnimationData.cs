using System;

/// <summary>
/// A Spine animation as the view plays it: its name, whether it loops, its speed and its start
/// offset in seconds.
/// </summary>
[Serializable]
public struct AnimationData
{
  public string Name;
  public bool Loop;
  public float Speed;
  public float Offset;
}
