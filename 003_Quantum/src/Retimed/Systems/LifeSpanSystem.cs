using Photon.Deterministic;
using Quantum.Retimed.Util;
using static Quantum.Retimed.Util.FPMathUtil;

namespace Quantum.Retimed.Systems {
	/// <summary>
	/// Destroys timed entities (sounds, particles, decoils) once their end time has passed.
	/// </summary>
	public class LifeSpanSystem : SystemBase {
		public override unsafe void Update(Frame f) {
			using (var lifeSpans = f.GetAllLifeSpans()) {
				for (var i = 0; i < lifeSpans.Count; i++) {
					var entity = lifeSpans[i].Entity;
					var localTime = Entity.GetLocalTime(entity);
					
					// Measured in the entity's own local time when it has one, so slow motion
					// stretches the life span.
					var time = localTime != null ? localTime->Time : f.Global->Time.Time;
					
					if (time >= lifeSpans[i].LifeSpan->EndTime)
						f.DestroyEntity(entity);
				}
			}
		}
	}
}
