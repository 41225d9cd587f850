using Quantum.Retimed.Assets;

namespace Quantum.States
{
  /// <summary>
  /// The host's match setup as the lobby shows it: the setup state reached, the round mode and the best-of-x target.
  /// </summary>
  public class GameplaySelection
  {
    public EGameState State;
    public RoundMode  RoundMode;
    public int        BOxTargetRoundWins;
  }
}
