/*
 * Brings the view in line with the frame's death data on each call. ApplyDeathState turns each
 * player's character object on or off from its PlayerDeath state. ApplyDeathPieces copies each
 * destruction piece's position and rotation onto the view object stored for it in LocalComponents.
 */
using Quantum;

/// <summary>
/// The simulation's DeathSystem with its view part: a player's body hides while it lies in pieces, and the
/// pieces follow their entities.
/// </summary>
public class DeathSystem : Quantum.Retimed.Systems.DeathSystem
{
  public static unsafe void ApplyDeathState(Frame f, LocalComponents localComponents)
  {
    var players = f.GetAllPlayers();
    while (players.Next())
    {
      var player = players.Current;
      var local = localComponents.GetLocalPlayerDeath(player->EntityRef);
      var instance = localComponents.GetPlayerInstance(player->EntityRef);
      var state = player->PlayerDeath.State;
      // ApplyedState remembers the last state written, so SetActive runs only when the state
      // changes. A player without a Character is skipped and left unmarked, so it is tried again
      // on the next call.
      if (instance.Character != null && local.ApplyedState != state)
      {
        // The character is hidden only in Dead and Respawn, and every other state shows it.
        instance.Character.gameObject.SetActive(state != DeathState.Dead && state != DeathState.Respawn);
        local.ApplyedState = state;
      }
    }
  }

  public static unsafe void ApplyDeathPieces(Frame f, LocalComponents localComponents)
  {
    var pieces = f.GetAllDestructionPieces();
    while (pieces.Next())
    {
      var piece = pieces.Current;
      var reference = localComponents.GetDestructionPieceReference(piece->EntityRef);
      if (reference != null)
      {
        reference.transform.SetPositionAndRotation(piece->Transform2D.Position.ToUnityVector3(), piece->Transform2D.Rotation.ToUnityQuaternion());
      }
    }
  }
}
