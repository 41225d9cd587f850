/// <summary>
/// The elements that are navigated together, and when one of them is forced to be the active one.
/// </summary>
public class UIElementCollection
{
  public UIElement[] Elements;
  public EForeActiveElement ForceActiveElement;

  public UIElementCollection(UIElement[] elements, EForeActiveElement forceActiveElement)
  {
    Elements = elements;
    ForceActiveElement = forceActiveElement;
  }
}

public enum EForeActiveElement
{
  Never,
}
