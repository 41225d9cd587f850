/*
 * Local shots data: bullet sprite renderers and a displayed count that Reset sets to -1.
 */
using System.Collections.Generic;
using Quantum;
using UnityEngine;

[LocalComponent(type: ComponentTypes.Shots, generateInitializer: true)]
public class LocalShots
{
  public List<SpriteRenderer> Bullets;
  public int ShotsDisplayed;

  public void Reset()
  {
    ShotsDisplayed = -1;
  }
}
