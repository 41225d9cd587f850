using System;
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

		/// <summary>
		/// The cursor starts on the last played level, or on the first story level in story mode;
		/// input waits for InputActivationDelay.
		/// </summary>
		public override unsafe void OnEnabled(Frame f) {
			var selection = &f.Global->LevelSelection;
			var roundSettings = f.RuntimeConfig.RoundSettings;
			selection->Cursor = CursorState.Hover;
			selection->CursorIndex = roundSettings.StoryMode ? GameSettings.Instance.LevelSettings.FirstStoryLevel : roundSettings.LevelIndex;
			selection->DifficultySelection = false;
			selection->InputTime = f.Global->Time.UnscaledTime + GameSettings.Instance.UiSettings.LevelSelection.InputActivationDelay;
		}

		/// <summary>
		/// Navigate moves the cursor to the level's neighbour in that direction (Neighbours and
		/// StoryModeNeighbours list right, left, up, down; -1 for none), skipping hidden levels.
		/// Confirm clicks the button under the cursor, or the one under the mouse; after HoverDelay
		/// the click does the button's action.
		/// </summary>
		public override unsafe void Update(Frame f) {
			var selection = &f.Global->LevelSelection;
			var roundSettings = f.RuntimeConfig.RoundSettings;
			var now = f.Global->Time.UnscaledTime;
			if (now < selection->InputTime)
				return;

			if (selection->Cursor == CursorState.Click) {
				if (now - selection->CursorTime >= GameSettings.Instance.UiSettings.LevelSelection.HoverDelay) {
					selection->Cursor = CursorState.Hover;
					Click(f, selection->CursorIndex);
				}
				return;
			}

			var levels = GameSettings.Instance.LevelSettings.Levels;
			for (int i = 0; i < f.Global->LocalInputsSize; i++) {
				// Only a slot whose room a device has joined chooses.
				var room = CharacterSelectionSystem.FindRoom(f, i);
				if (room < 0 || f.Global->CharacterSelection.Rooms(room)->State == CharacterSelectionState.PressToJoin)
					continue;
				var input = f.Global->LocalInputs(i);
				var direction = input->NavigateRight.WasPressed ? 0 : input->NavigateLeft.WasPressed ? 1 :
				                input->NavigateUp.WasPressed ? 2 : input->NavigateDown.WasPressed ? 3 : -1;

				if (selection->DifficultySelection) {
					// Right and left step through the story difficulties, confirm starts the level,
					// abort goes back to the levels.
					if (direction == 0 || direction == 1)
						roundSettings.StoryModeDifficulty = Math.Clamp(roundSettings.StoryModeDifficulty + (direction == 0 ? 1 : -1), 0, Constants.STORY_MODE_DIFFICULTY_COUNT - 1);
					else if (input->Confirm.WasPressed)
						Finish(f, selection->CursorIndex);
					else if (input->Abort.WasPressed)
						selection->DifficultySelection = false;
					else
						continue;
					return;
				}

				if (direction >= 0) {
					var next = selection->CursorIndex;
					for (int steps = 0; steps < levels.Length; steps++) {
						next = (roundSettings.StoryMode ? levels[next].StoryModeNeighbours : levels[next].Neighbours)[direction];
						if (next < 0 || IsLevelActive(roundSettings, next))
							break;
					}
					if (next >= 0 && IsLevelActive(roundSettings, next))
						selection->CursorIndex = next;
				}

				if (input->Confirm.WasPressed) {
					var index = input->ControllerMode || input->MouseIndex < 0 || input->MouseIndex >= levels.Length ? selection->CursorIndex : input->MouseIndex;
					var interaction = GetButtonInteraction(roundSettings, index);
					if (interaction != ButtonInteraction.Disabled && interaction != ButtonInteraction.Locked) {
						OnPress(f, index);
						return;
					}
				}
			}
		}

		public unsafe void OnPress(Frame f, int index) {
			f.Global->LevelSelection.Cursor = CursorState.Click;
			f.Global->LevelSelection.CursorIndex = index;
			f.Global->LevelSelection.CursorTime = f.Global->Time.UnscaledTime;
		}

		/// <summary>
		/// BannedAndSelectedLevels holds -1 for a banned level and the pick order (from 1) for a
		/// championship level. Under tournament rules levels are banned until only those still to be
		/// picked are left.
		/// </summary>
		public static ButtonInteraction GetButtonInteraction(RoundSettings roundSettings, int index) {
			var bannedAndSelected = roundSettings.BannedAndSelectedLevels;
			if (!IsLevelActive(roundSettings, index) || bannedAndSelected[index] != 0)
				return ButtonInteraction.Disabled;
			if (IsLevelLocked(roundSettings, index, roundSettings.LevelUnlockStatus[index]))
				return ButtonInteraction.Locked;
			if (roundSettings.StoryMode)
				return ButtonInteraction.DifficultySelection;

			int free = 0, needed = roundSettings.RoundMode == RoundMode.Championship ? Constants.CHAMPIONSHIP_LEVEL_COUNT : 1;
			for (int i = 0; i < Math.Min(bannedAndSelected.Length, GameSettings.Instance.LevelSettings.Levels.Length); i++) {
				if (bannedAndSelected[i] > 0)
					needed--;
				else if (bannedAndSelected[i] == 0 && IsLevelActive(roundSettings, i) && !IsLevelLocked(roundSettings, i, roundSettings.LevelUnlockStatus[i]))
					free++;
			}
			return roundSettings.TournamentRules && free > needed ? ButtonInteraction.Ban : ButtonInteraction.Play;
		}

		private static unsafe void Click(Frame f, int index) {
			var roundSettings = f.RuntimeConfig.RoundSettings;
			var selection = &f.Global->LevelSelection;
			var swapTime = f.Global->Time.UnscaledTime + GameSettings.Instance.UiSettings.LevelSelection.SelectionSwapDelay;
			switch (GetButtonInteraction(roundSettings, index)) {
				case ButtonInteraction.Ban:
					roundSettings.BannedAndSelectedLevels[index] = -1;
					selection->InputTime = swapTime;
					break;
				case ButtonInteraction.Play when roundSettings.RoundMode == RoundMode.Championship:
					var order = 1;
					foreach (var entry in roundSettings.BannedAndSelectedLevels)
						if (entry > 0)
							order++;
					roundSettings.BannedAndSelectedLevels[index] = order;
					if (order < Constants.CHAMPIONSHIP_LEVEL_COUNT)
						selection->InputTime = swapTime;
					else
						Finish(f, Array.IndexOf(roundSettings.BannedAndSelectedLevels, 1));
					break;
				case ButtonInteraction.Play:
					Finish(f, index);
					break;
				case ButtonInteraction.DifficultySelection:
					selection->DifficultySelection = true;
					break;
			}
		}

		/// <summary>
		/// The chosen level becomes the round's level; disabling the system ends the level selection.
		/// </summary>
		private static void Finish(Frame f, int index) {
			f.RuntimeConfig.RoundSettings.LevelIndex = index;
			f.Events.StartGame();
			f.SystemDisable<LevelSelectionSystem>();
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
