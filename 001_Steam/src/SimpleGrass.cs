/*
 * Local grass component with a renderer, a property block, and offset, frequency and intensity
 * values. Read and Write handle the three floats in that order, and Reset zeroes them. The
 * renderer and property block are not serialized.
 */
using Quantum;
using UnityEngine;

[LocalComponent]
public class SimpleGrass : IComponent
{
  public Renderer Renderer;
  public MaterialPropertyBlock Properties;

  public float Offset;
  public float Frequency;
  public float Intensity;
  
    public void Release()
  {
    
  }

  public void Read(ref Buffer buffer)
  {
    Offset = buffer.ReadSingle();
    Frequency = buffer.ReadSingle();
    Intensity = buffer.ReadSingle();
  }

  public void Write(ref Buffer buffer)
  {
    buffer.WriteSingle(Offset);
    buffer.WriteSingle(Frequency);
    buffer.WriteSingle(Intensity);
  }

  public void Reset()
  {
    Offset = 0;
    Frequency = 0;
    Intensity = 0;
  }
}
