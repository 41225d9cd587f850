using Photon.Deterministic;

namespace Quantum.Retimed.Systems {
	public class AmmunitionSystem : SystemBase {
		/// <summary>
		/// Currently a constant 1 regardless of time, so ammunition spawning is never scaled.
		/// </summary>
		public static FP AmmunitionSpawnMultiplier(FP time) {
			return 1;
		}
	}
}
