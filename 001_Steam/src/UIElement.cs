using UnityEngine;

/// <summary>
/// A selectable piece of the menus.
/// </summary>
public class UIElement : MonoBehaviour
{
  /// <summary>What the element shows, for the log.</summary>
  public virtual string Shown => name;

  /// <summary>A confirm press while the element is selected.</summary>
  public virtual void Submit() { }

  /// <summary>A left (-1) or right (+1) press while the element is selected.</summary>
  public virtual void Change(int direction) { }
}
