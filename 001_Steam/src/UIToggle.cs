public class UIToggle : UIElement
{
  public bool Value;
}
