using Photon.Deterministic;
using Quantum.Retimed.Util;
using static Quantum.Retimed.Util.FPMathUtil;

namespace Quantum.Retimed.Systems {
	/// <summary>
	/// Declares no members, so the system has no behaviour of its own.
	/// </summary>
	public class LifeSpanSystem : SystemBase {
	}
}
