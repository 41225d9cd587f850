using Quantum;

public static unsafe class FrameUtil {
  /// <summary>The player entity of a player slot, or null when none has it.</summary>
  public static Player* GetPlayerByPlayerRef(Frame f, PlayerRef playerRef) {
    var players = f.GetAllPlayers();
    while (players.Next()) {
      if (players.Current->Fields.PlayerRef == playerRef) {
        return players.Current;
      }
    }
    return null;
  }
}
