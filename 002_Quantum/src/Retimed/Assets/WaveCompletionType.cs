/*
 * Two ways a wave can count as complete; Time is 0 and so is the default.
 */
namespace Quantum.Retimed.Assets {
  public enum WaveCompletionType {
    Time,
    EnemiesAlive,
  }
}
