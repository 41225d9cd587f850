/// <summary>
/// A button; an inactive one is shown greyed out and cannot be pressed.
/// </summary>
public class UIButton : UIElement
{
  public bool Inactive;
}
