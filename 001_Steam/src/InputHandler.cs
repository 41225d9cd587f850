using Quantum;
using Quantum.Retimed.Systems;
using Rewired;

public static unsafe class InputHandler {
  /// <summary>The device that the player's slot reads its input from.</summary>
  public static Rewired.Player GetDevicePlayer(Frame f, Quantum.Player* player) {
    return ReInput.players.GetPlayer(InputSystem.GetLocalInput(f, player->Fields.PlayerRef).DeviceIndex);
  }
}
