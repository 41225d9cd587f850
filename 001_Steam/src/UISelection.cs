using System;
using UnityEngine;

/// <summary>
/// Chooses one of its items; Index is the chosen one. A side press moves it within the items and tells OnValueChanged.
/// </summary>
public class UISelection : UIElement
{
  public string[] Items;
  public int Index;
  public Action<int> OnValueChanged;

  public override string Shown => name + " " + Items[Index];

  public override void Change(int direction)
  {
    Index = Mathf.Clamp(Index + direction, 0, Items.Length - 1);
    OnValueChanged?.Invoke(Index);
  }
}
