/*
 * Checks a tick's input set: it is complete when no input slot is null, and finished when every
 * input in it has also been sent.
 */
using System.Linq;
using Photon.Deterministic;

namespace Quantum {
  public static class DeterministicTickInputSetExtensions {
    public static bool IsComplete(this DeterministicTickInputSet set) => set.Inputs.All(x => x != null);
    /// <summary>
    /// IsComplete runs first, so Sent is never read on a null input.
    /// </summary>
    public static bool IsFinished(this DeterministicTickInputSet set) => set.IsComplete() && set.Inputs.All(x => x.Sent);
  }
}
