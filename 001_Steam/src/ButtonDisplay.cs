/// <summary>
/// Picks a button's icon in the icon sprite sheet, which holds one row of ButtonType icons per
/// device: controller, mouse, keyboard.
/// </summary>
public static class ButtonDisplay
{
  const int ROW_LENGTH = 6;

  public static int GetImageIndex(ButtonType button, InputType inputType, bool useKeyboardKeysInsteadOfMouse)
  {
    int row = inputType == InputType.Mouse ? (useKeyboardKeysInsteadOfMouse ? 2 : 1) : 0;
    return row * ROW_LENGTH + (int)button;
  }
}

public enum ButtonType
{
  Confirm,
  Abort,
  Top1,
  Top2,
  Center1,
  Center2,
}
