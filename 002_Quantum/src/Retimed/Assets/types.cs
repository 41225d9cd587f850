/*
 * Season is a flag set in which All = -1 sets every bit and so contains Default, Christmas and
 * Lunar; the other three enums are stored as bytes.
 */
namespace Quantum.Retimed.Assets {
  [System.Flags]
  public enum Season : int {
    All = -1,
    Default = 1,
    Christmas = 2,
    Lunar = 4,
  }

  public enum TeamMode : byte {
    FreeForAll,
    Team
  }

  public enum RoundMode : byte {
    Single,
    Championship,
    BOx,
    Story
  }

  public enum LevelMode : byte {
    Online,
    Local,
    Replay
  }
}
