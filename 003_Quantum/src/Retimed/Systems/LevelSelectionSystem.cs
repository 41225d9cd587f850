using Photon.Deterministic.Protocol;
using Quantum.Retimed;
using Quantum.Retimed.Api.Game;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Commands;
using Quantum.Retimed.Util;
using static Quantum.Retimed.Util.CommandUtil;
using static Quantum.Retimed.Util.FPMathUtil;

namespace Quantum.Retimed.Systems {
	public class LevelSelectionSystem : SystemBase {
		public override bool StartEnabled => false;
		
		public override unsafe void OnDisabled(Frame f) {
			// Leaving this system always clears the level selection flag of the round.
			f.Global->Round.LevelSelection = false;
		}

		public unsafe void OnPress(Frame f, int index) {
			f.Global->LevelSelection.Cursor = CursorState.Click;
		}
		
		public static bool IsLevelActive(Frame f, int index) {
			var roundSettings = f.RuntimeConfig.RoundSettings;
			return IsLevelActive(roundSettings, index);
		}
		public static bool IsLevelActive(RoundSettings roundSettings, int index) {
			var levels = GameSettings.Instance.LevelSettings.Levels;
			
			// Tournament rules hide excluded levels; Story mode shows only story maps.
			var show = (!levels[index].ExcludeInTournamentRules || !roundSettings.TournamentRules) && 
			           (levels[index].StoryModeMap || roundSettings.RoundMode != RoundMode.Story);
			
			return show;
		}
		
		public static bool IsLevelLocked(RoundSettings roundSettings, int index, int currentLevelUnlockStatus) {
			var levels = GameSettings.Instance.LevelSettings.Levels;
			
			// Demo status wins over everything else: in a demo only demo maps are unlocked.
			if (roundSettings.IsDemo)
				return !levels[index].DemoMap;
			
			if (!roundSettings.StoryMode)
				return false;
			
			// Outside demos only story mode can lock a level, and only while its unlock status is
			// negative.
			return currentLevelUnlockStatus < 0;
		}

	}
}
