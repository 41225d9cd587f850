/*
 * Local component holding a Spine skeleton animation. Its release, read, write and reset methods
 * are empty.
 */
using Quantum;
using Spine.Unity;

[LocalComponent]
public class SlomotionAnimation : IComponent
{
  public SkeletonAnimation Animation;
  
  public void Release()
  {
    
  }

  public void Read(ref Buffer buffer)
  {
  }

  public void Write(ref Buffer buffer)
  {
  }

  public void Reset()
  {
  }
}
