using Photon.Deterministic;
using Quantum.Core;
using Quantum.Retimed.Components;
using Quantum.Retimed.Filters;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems {
	/// <summary>
	/// Removes the ripples BulletSystem leaves behind once their time is over.
	/// </summary>
	public class BulletRippleSystem : SystemBase {
		public override unsafe void Update(Frame f) {
			var ripples = f.GetAllBulletRipples();
			
			while (ripples.Next()) {
				if (f.Global->Time.Time >= ripples.Current->Fields.DestructionTime)
					f.DestroyBulletRipple(ripples.Current);
			}
		}
	}
}
