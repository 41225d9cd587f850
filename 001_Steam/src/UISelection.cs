/// <summary>
/// Chooses one of its items; Index is the chosen one.
/// </summary>
public class UISelection : UIElement
{
  public string[] Items;
  public int Index;
}
