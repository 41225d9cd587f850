using Photon.Deterministic;
using Photon.Deterministic.Protocol;
using Quantum.Retimed;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Util;
using static Quantum.Retimed.Util.CommandUtil;
using static Quantum.Retimed.Util.FPMathUtil;
using Quantum.Retimed.Commands;

namespace Quantum.Retimed.Systems {
	public partial class CharacterSelectionSystem : SystemBase {
		public const int ONLINE_WAIT_TIME = 30;

		public override bool StartEnabled => false;

		/// <summary>
		/// Equals 0.3 in FP.
		/// </summary>
		private readonly FP	    _pipePromptImmunity = 3 * FP._0_10;
		private readonly int[] _teamCounts = new int[2];

		public override void Update(Frame f) {
			// Commands are handled before the state and pipes update, so their effects appear in
			// the same frame.
			ProcessCommands(f);

			UpdateState(f);

			UpdatePipes(f);
		}
	}
}
