using System;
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

		/// <summary>
		/// Back from the level selection, everyone keeps their room and character but enters the
		/// pipe again.
		/// </summary>
		public override unsafe void OnEnabled(Frame f) {
			var selection = &f.Global->CharacterSelection;
			selection->State = SelectionState.Selection;
			for (int r = 0; r < Constants.MAX_ROOM_COUNT; r++)
				if (selection->Rooms(r)->State == CharacterSelectionState.Ready)
					selection->Rooms(r)->State = CharacterSelectionState.Selected;
		}

		/// <summary>
		/// Every player's command is handled, so players acting in the same frame are all served.
		/// </summary>
		private unsafe void ProcessCommands(Frame f) {
			var selection = &f.Global->CharacterSelection;
			if (selection->State == SelectionState.Committed)
				return;

			var roundSettings = f.RuntimeConfig.RoundSettings;
			for (int i = 0; i < f.PlayerCount; i++) {
				switch (f.GetPlayerCommand(i)) {
					case CharacterSelectionConnectedCommand connected:
						// Each of the sender's players takes the first empty room; players without a
						// free room stay out.
						foreach (var playerIndex in connected.PlayerIndices) {
							if (playerIndex < 0 || playerIndex >= f.PlayerCount || FindRoom(f, playerIndex) >= 0)
								continue;
							for (int r = 0; r < roundSettings.MaxSlots; r++) {
								var free = selection->Rooms(r);
								if (free->State != CharacterSelectionState.Empty)
									continue;
								free->State = CharacterSelectionState.PressToJoin;
								free->PlayerID = playerIndex;
								var name = connected.PlayerName ?? "";
								free->PlayerName.NameLength = Math.Min(name.Length, Constants.MAX_NAME_LENGTH);
								for (int c = 0; c < free->PlayerName.NameLength; c++)
									free->PlayerName.Name[c] = name[c];
								f.Events.OnCharacterSelectionConnected(r, playerIndex, free->PlayerName);
								break;
							}
						}
						break;

					case CharacterSelectionChange change:
						// A change moves a room between joining, team and character choice; leaving
						// Selected this way takes the selection back. Selected and Ready are only
						// reached through CharacterSelectedCommand and the pipes. Joining binds the sender's input to
						// the change's device.
						var changedRoom = FindRoom(f, i);
						if (changedRoom < 0 || change.State > CharacterSelectionState.CharacterSelection)
							break;
						var changed = selection->Rooms(changedRoom);
						if (changed->State == CharacterSelectionState.Ready)
							break;
						var joined = changed->State == CharacterSelectionState.PressToJoin && change.State > CharacterSelectionState.PressToJoin;
						changed->State = change.State;
						SetSkin(f, changed, change.BaseSkinID, change.SubskinID, change.TeamID);
						if (joined) {
							f.Global->LocalInputs(i)->DeviceIndex = change.DeviceIndex;
							f.Events.OnPlayerJoined(changedRoom, f.Global->LocalInputs(i)->DeviceIndex, changed->BaseSkinID, changed->SubskinID, changed->TeamID);
						}
						break;

					case CharacterSelectedCommand selected:
						if (selected.RoomID < 0 || selected.RoomID >= roundSettings.MaxSlots)
							break;
						var room = selection->Rooms(selected.RoomID);
						if (room->State != CharacterSelectionState.TeamSelection && room->State != CharacterSelectionState.CharacterSelection)
							break;
						var setting = selected.PlayerSetting;
						SetSkin(f, room, setting.BaseSkinID, setting.SubSkinID, setting.TeamID);
						var success = roundSettings.AllowMultipleSelectionOfSameCharacter || !IsCharacterTaken(f, selected.RoomID);
						if (success) {
							room->State = CharacterSelectionState.Selected;
							EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.CharacterSelection);
						}
						f.Events.OnCharacterSelelectedFinished(success, selected.RoomID);
						break;
				}
			}
		}

		/// <summary>
		/// Counts the rooms, derives the selection state and the banner, and starts the game once
		/// every joined player went through a pipe.
		/// </summary>
		private unsafe void UpdateState(Frame f) {
			var selection = &f.Global->CharacterSelection;
			if (selection->State == SelectionState.Committed)
				return;

			var roundSettings = f.RuntimeConfig.RoundSettings;
			int connected = 0, joined = 0, selected = 0, ready = 0;
			_teamCounts[0] = _teamCounts[1] = 0;
			for (int r = 0; r < roundSettings.MaxSlots; r++) {
				var room = selection->Rooms(r);
				if (room->State == CharacterSelectionState.Empty)
					continue;
				connected++;
				if (room->State == CharacterSelectionState.PressToJoin)
					continue;
				joined++;
				if (room->TeamID >= 0 && room->TeamID < _teamCounts.Length)
					_teamCounts[room->TeamID]++;
				if (room->State >= CharacterSelectionState.Selected)
					selected++;
				if (room->State == CharacterSelectionState.Ready)
					ready++;
			}

			var enoughPlayers = joined >= roundSettings.MinNumberOfPlayers;
			var teamsFilled = roundSettings.TeamMode != TeamMode.Team || (_teamCounts[0] > 0 && _teamCounts[1] > 0);
			var state = joined == 0 || selected < joined ? SelectionState.Selection :
			            enoughPlayers && teamsFilled ? SelectionState.Ready : SelectionState.PipeBlocked;

			var now = f.Global->Time.UnscaledTime;
			if (state != selection->State) {
				// The gates open the pipes when the selection gets ready and close them when it
				// stops being ready.
				if (state == SelectionState.Ready)
					EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.GateOpening);
				else if (selection->State == SelectionState.Ready)
					EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.GateClosing);
				selection->State = state;
				selection->StateTime = now;
			}

			selection->Banner = connected == 0 ? BannerState.Hidden :
			                    joined == 0 ? BannerState.JumpToPlay :
			                    selected < joined ? BannerState.ChooseCharacter :
			                    !enoughPlayers ? BannerState.NotEnoughPlayers :
			                    !teamsFilled ? BannerState.EveryTeamNeedsPlayers : BannerState.EnterPipe;

			// Online, players who do not enter their pipe are taken along after ONLINE_WAIT_TIME
			// seconds.
			if (state == SelectionState.Ready && (ready == joined || roundSettings.Online && now - selection->StateTime >= ONLINE_WAIT_TIME)) {
				selection->State = SelectionState.Committed;
				selection->Banner = BannerState.GameStarts;
				// The level selection follows in the same session.
				f.SystemDisable<CharacterSelectionSystem>();
				f.Global->Round.LevelSelection = true;
				f.SystemEnable<LevelSelectionSystem>();
				f.Events.OnGameStateChange(EGameState.LevelSelection);
			}
		}

		/// <summary>
		/// A selected room's pipe shows its button while the selection is ready; the room's player
		/// jumps to travel through it, but not within _pipePromptImmunity of the button appearing.
		/// </summary>
		private unsafe void UpdatePipes(Frame f) {
			var selection = &f.Global->CharacterSelection;
			var now = f.Global->Time.UnscaledTime;
			for (int r = 0; r < f.RuntimeConfig.RoundSettings.MaxSlots; r++) {
				var room = selection->Rooms(r);
				var pipe = room->State < CharacterSelectionState.Selected ? PipeState.Disabled :
				           room->State == CharacterSelectionState.Ready ? PipeState.ButtonHighlight :
				           selection->State == SelectionState.Ready ? PipeState.ButtonVisible : PipeState.ButtonHidden;
				if (pipe != room->PipeState) {
					room->PipeState = pipe;
					room->PipeStateTime = now;
				}

				if (pipe == PipeState.ButtonVisible && now - room->PipeStateTime >= _pipePromptImmunity &&
				    f.Global->LocalInputs(room->PlayerID)->Jump.WasPressed) {
					room->State = CharacterSelectionState.Ready;
					EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.PipeTravel);
				}
			}
		}

		internal static unsafe int FindRoom(Frame f, int playerIndex) {
			for (int r = 0; r < Constants.MAX_ROOM_COUNT; r++) {
				var room = f.Global->CharacterSelection.Rooms(r);
				if (room->State != CharacterSelectionState.Empty && room->PlayerID == playerIndex)
					return r;
			}
			return -1;
		}

		/// <summary>
		/// Without subskin selection every character wears its base skin's team skin; a subskin that
		/// is not selectable in the current season keeps the previous one.
		/// </summary>
		private static unsafe void SetSkin(Frame f, CharacterSelectionRoom* room, int baseSkinID, int subskinID, int teamID) {
			var roundSettings = f.RuntimeConfig.RoundSettings;
			var skins = GameSettings.Instance.CharacterSkinSettings;
			if (baseSkinID < 0 || baseSkinID >= skins.Length)
				return;
			var skin = skins[baseSkinID];
			if (!roundSettings.AllowSubskinSelection) {
				subskinID = skin.DefaultTeamSkinID;
			} else if (subskinID < 0 || subskinID >= skin.Subskins.Length || !skin.Subskins[subskinID].Selectable ||
			           (skin.Subskins[subskinID].ActiveDuringSeason & roundSettings.CurrentSeason) == 0) {
				subskinID = room->BaseSkinID == baseSkinID ? room->SubskinID : skin.DefaultColorSkinID;
			}
			room->BaseSkinID = baseSkinID;
			room->SubskinID = subskinID;
			room->TeamID = teamID;
		}

		private static unsafe bool IsCharacterTaken(Frame f, int roomID) {
			var room = f.Global->CharacterSelection.Rooms(roomID);
			for (int r = 0; r < Constants.MAX_ROOM_COUNT; r++) {
				var other = f.Global->CharacterSelection.Rooms(r);
				if (r != roomID && other->State >= CharacterSelectionState.Selected &&
				    other->BaseSkinID == room->BaseSkinID && other->SubskinID == room->SubskinID)
					return true;
			}
			return false;
		}
	}
}
