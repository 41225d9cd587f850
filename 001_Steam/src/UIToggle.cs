using System;

/// <summary>
/// An on/off setting; a confirm or a side press turns it over and tells OnValueChanged.
/// </summary>
public class UIToggle : UIElement
{
  public bool Value;
  public Action<bool> OnValueChanged;

  public override string Shown => name + (Value ? " on" : " off");

  public override void Submit()
  {
    Value = !Value;
    OnValueChanged?.Invoke(Value);
  }

  public override void Change(int direction) => Submit();
}
