/*
 * Local grass component with a renderer, a property block and three float parameters. Read and
 * Write handle Offset, OverwriteAngle and OverwriteStrength as singles in that same order, and
 * Reset zeroes them. The renderer and property block are never serialized.
 */
using Quantum;
using UnityEngine;

[LocalComponent]
public class DynamicGrass : IComponent
{
  public Renderer Renderer;
  public MaterialPropertyBlock Properties;

  public float Offset;
  public float OverwriteAngle;
  public float OverwriteStrength;

  public void Release()
  {
    
  }

  public void Read(ref Buffer buffer)
  {
    Offset = buffer.ReadSingle();
    OverwriteAngle = buffer.ReadSingle();
    OverwriteStrength = buffer.ReadSingle();
  }

  public void Write(ref Buffer buffer)
  {
    buffer.WriteSingle(Offset);
    buffer.WriteSingle(OverwriteAngle);
    buffer.WriteSingle(OverwriteStrength);
  }

  public void Reset()
  {
    Offset = 0;
    OverwriteAngle = 0;
    OverwriteStrength = 0;
  }
}
