/*
 * Scans player command slots in index order and returns the first command of the requested type,
 * so any later match in a higher slot is ignored; the second overload also reports that slot's
 * index.
 */
using Photon.Deterministic;

namespace Quantum.Retimed.Util {
  public static class CommandUtil {
    public static bool CheckForCommandOfType<T>(Frame f, out T? command) where T : DeterministicCommand {
      // Set before the loop because an out parameter must be assigned on every return path.
      command = null;
      for (int i = 0; i < f.PlayerCount; i++) {
        DeterministicCommand? cmd = f.GetPlayerCommand(i);
        if (cmd is T cmdOfType) {
          command = cmdOfType;
          return true;
        }
      }
      return false;
    }
    
    public static bool CheckForCommandOfType<T>(Frame f, out T? command, out int playerIndex) where T : DeterministicCommand {
      for (int i = 0; i < f.PlayerCount; i++) {
        DeterministicCommand? cmd = f.GetPlayerCommand(i);
        if (cmd is T cmdOfType) {
          command = cmdOfType;
          playerIndex = i;
          return true;
        }
      }
      command = null;
      // Minus one marks no match, since zero is a valid slot index.
      playerIndex = -1;
      return false;
    }
  }
}
