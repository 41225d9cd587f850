/// <summary>
/// The menus' input: which device drives them, and for the mouse the hovered element and the click.
/// </summary>
public class UIInput
{
  public InputType InputType;
  public int MouseHoverIndex;
  public bool Mouse;
}

public enum InputType
{
  Mouse,
  Controller,
}
