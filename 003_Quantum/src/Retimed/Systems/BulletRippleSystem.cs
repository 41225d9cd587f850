using Photon.Deterministic;
using Quantum.Core;
using Quantum.Retimed.Components;
using Quantum.Retimed.Filters;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems {
	/// <summary>
	/// Declares no members, so the system has no behaviour of its own.
	/// </summary>
	public class BulletRippleSystem : SystemBase {
	}
}
