/*
 * Per-entity time scale component holding the default and slow motion scales, a position, the
 * current scale and a local time. Read and Write handle these five values in the same order, and
 * Transform is not serialized. Reset assigns the same values that the ResetValue attributes name.
 */
using Quantum;
using UnityEngine;

public class LocalTimeScale : IComponent
{
  [ResetValue("1")]
  public float DefaultTimeScale;
  
  [ResetValue("TimeSystem.SLOMOTION_TIME_SCALE")]
  public float SlomotionTimeScale;

  public Transform Transform;
  
  public Vector2 Position;
  
  [ResetValue("1")]
  public float Scale;
  
  [ResetValue("0")]
  public float Time;

  /// <summary>
  /// Frame delta scaled by Scale. For example, 0.016 s at Scale 0.5 gives 0.008 s.
  /// </summary>
  public float DeltaTime => UnityEngine.Time.deltaTime * Scale;
  
  public void Release()
  {
    
  }

  public void Read(ref Buffer buffer)
  {
    DefaultTimeScale = buffer.ReadSingle();
    SlomotionTimeScale = buffer.ReadSingle();
    Position = buffer.ReadVector2();
    Scale = buffer.ReadSingle();
    Time = buffer.ReadSingle();
  }

  public void Write(ref Buffer buffer)
  {
    buffer.WriteSingle(DefaultTimeScale);
    buffer.WriteSingle(SlomotionTimeScale);
    buffer.WriteVector2(Position);
    buffer.WriteSingle(Scale);
    buffer.WriteSingle(Time);
  }

  public void Reset()
  {
    DefaultTimeScale = 1;
    SlomotionTimeScale = TimeSystem.SLOMOTION_TIME_SCALE;
    Position = default;
    Scale = 1;
    Time = 0;
  }
}
