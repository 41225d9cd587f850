/*
 * Raises OnFrameCalculated on each update with a counter that grows by one per call.
 */
using Quantum.Retimed.Util;
using static Quantum.Retimed.Util.FPMathUtil;

namespace Quantum.Retimed.Systems {
	public class FrameCalculated : SystemBase {
		private ulong _eventIndex;
		
		public override void Update(Frame f) {
			f.Events.OnFrameCalculated(_eventIndex);
			
			_eventIndex++;
		}
	}
}
