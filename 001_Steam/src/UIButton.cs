using System;

/// <summary>
/// A button; an inactive one is shown greyed out and cannot be pressed.
/// </summary>
public class UIButton : UIElement
{
  public bool Inactive;
  public Action OnClick;

  public override void Submit()
  {
    if (!Inactive) OnClick?.Invoke();
  }
}
