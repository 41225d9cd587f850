/*
 * Local component holding a renderer and a property block. Its release, read, write and reset
 * methods are empty, so nothing is serialized.
 */
using Quantum;
using UnityEngine;

[LocalComponent]
public class SlomotionMaterial : IComponent
{
  public Renderer Renderer;
  public MaterialPropertyBlock Properties;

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
