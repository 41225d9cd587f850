using System;
using Rewired;
using UnityEngine;

/// <summary>
/// Groups the elements of one screen. While the screen shows, the local players' devices drive it: up and down
/// select an element, left and right change it, confirm presses it, abort goes back (Back, else the state before).
/// A press counts once; a screen that opens takes no press until the buttons are let go.
/// </summary>
public class UIPanel : MonoBehaviour
{
  public UIElement[] Elements;
  public int Selected;
  public Action Back;
  bool _held;

  void OnEnable()
  {
    Selected = 0;
    _held = true;
  }

  void Update()
  {
    bool pressed = false;
    foreach (var player in Game.Current.LocalPlayers)
    {
      var device = ReInput.players.GetPlayer(player.DeviceIndex);
      int move = device.GetButton(13) ? -1 : device.GetNegativeButton(13) ? 1 : 0;
      int change = device.GetButton(9) ? 1 : device.GetNegativeButton(9) ? -1 : 0;
      bool confirm = device.GetButton(7), abort = device.GetButton(10);
      if (move == 0 && change == 0 && !confirm && !abort) continue;
      if (!pressed && !_held)
      {
        var element = Elements[Selected];
        if (abort)
        {
          Debug.Log($"{name}: back");
          if (Back != null) Back(); else Game.Current.MainState.Pop();
        }
        else if (move != 0) Selected = Mathf.Clamp(Selected + move, 0, Elements.Length - 1);
        else
        {
          if (confirm) element.Submit(); else element.Change(change);
          Debug.Log($"{name}: {element.Shown}");
        }
      }
      pressed = true;
    }
    _held = pressed;
  }
}
