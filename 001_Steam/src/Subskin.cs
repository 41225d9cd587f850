/*
 * Asset for a character sub skin: a name postfix, a selectable flag, body and head preview
 * sprites, and the season it is active in, which defaults to all.
 */
using Quantum.Retimed.Assets;
using Sirenix.OdinInspector;
using UnityEngine;

[System.Serializable]
public class Subskin : ScriptableObject
{
  public string SkinPostfix;
  public bool Selectable;

  [PreviewField(100)]
  public Sprite EntireBody;
  
  [PreviewField(100)]
  public Sprite HeadAlive;
  
  [PreviewField(100)]
  public Sprite HeadDead;
  
  [PreviewField(100)]
  public Sprite HeadAliveWithoutBorder;

  public Season ActiveDuringSeason = Season.All;
}
