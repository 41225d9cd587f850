using System;
using Photon.Deterministic;

namespace Quantum.Retimed.Systems {
	public static class EnemyShootingSystem {
		/// <summary>
		/// Returns the time still left until the next expected shot, relative to time, in the given
		/// shooting state.
		/// </summary>
		public static FP NextExpectedShot(EnemyShooting shooting, FP time) {
			var settings = shooting.Settings;

			switch (shooting.State) {
				case EnemyShootingState.InitialReload:
					return shooting.LastStateChange - time + settings.InitialReloadTime + settings.InitialShootDelay;
				case EnemyShootingState.Reloading:
					return shooting.LastStateChange - time + settings.ReloadTime + settings.InitialShootDelay;
				case EnemyShootingState.Searching:
					// In ready state only the initial shoot delay remains, no matter how much time
					// has passed.
					return settings.InitialShootDelay;
				case EnemyShootingState.Shooting:
					//because if we fire, we wait no matter what and thus we wait for the InitialShootDelay first, for InMovement we do another check
					var nextShootTime = shooting.LastStateChange - time + settings.InitialShootDelay;

					// The initial delay after entering the state is waited first; after that,
					// timing is measured from the last shot.
					if (nextShootTime > 0)
						return nextShootTime;
					else
						return shooting.LastShot - time + settings.InitialShootDelay;
				case EnemyShootingState.Stunned:
					return shooting.LastStateChange - time + settings.StunnDurationAfterShooting + settings.ReloadTime + settings.InitialShootDelay;
				default:
					// An unknown state throws, so every new state must be added here.
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
