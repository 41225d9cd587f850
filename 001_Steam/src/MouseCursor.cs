/*
 * Single-instance cursor data: a position that starts at the aim distance along x, the movement
 * since the last input, and a player.
 */
using Quantum;
using UnityEngine;

[System.Serializable, LocalComponent(LocalComponent.TargetType.Single)]
public class MouseCursor
{
  public Vector2 MousePosition = Vector2.right * Game.Assets.PlayerInputSetting.MouseAimDistance;
  public Vector2 MouseMovementSinceLastInput;

  public EntityRef Player;
}
