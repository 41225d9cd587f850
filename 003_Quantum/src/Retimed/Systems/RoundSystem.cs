using System;
using Photon.Deterministic;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Commands;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems {
	public class RoundSystem : SystemBase {
		/// <summary>
		/// Whole seconds of the fight countdown, each with a beep, before the final sound.
		/// </summary>
		public const int COUNTDOWN_DURATION = 3;
		
		public override unsafe void OnInit(Frame f) {
			f.Global->Time.TimeScale = FP._1;
			
			// The character selection lobby is played right away, without countdown or scores.
			if (f.RuntimeConfig.RoundSettings.CharacterSelection) {
				f.SystemEnable<CharacterSelectionSystem>();
				SetState(f, RoundState.Play);
			}
			else {
				SetState(f, RoundState.Countdown);
			}
		}
		
		public override unsafe void Update(Frame f) {
			var round = &f.Global->Round;
			var settings = f.RuntimeConfig.RoundSettings;
			var time = f.Global->Time.UnscaledTime;
			
			ProcessCommands(f, round);
			
			switch (round->State) {
				case RoundState.Countdown:
					if (UpdateCountdown(f, round, time))
						SetState(f, RoundState.Play);
					break;
				
				case RoundState.PauseResume:
					if (UpdateCountdown(f, round, time)) {
						SetState(f, RoundState.Play);
						f.Global->Time.TimeScale = FP._1;
						f.Events.Pause(PauseType.ResumeEnd);
					}
					break;
				
				case RoundState.Play:
					UpdatePlay(f, round, settings);
					break;
				
				case RoundState.ScoreDisplay:
					if (time - round->StateStart >= GetScoreDisplayDuration(settings, round->EndData)) {
						GetRoundExitActions(settings, round->EndData.MatchFinished, out var left, out var right);
						f.Events.ShowRoundExitActions(left, right);
						SetState(f, RoundState.WaitForEndscreenAction);
					}
					break;
				
				case RoundState.WaitForEndscreenAction:
					if (settings.AutoRestart)
						ExitRound(f, EndScreenAction.AutoContinue);
					break;
			}
		}
		
		private static unsafe void ProcessCommands(Frame f, Round* round) {
			if (CommandUtil.CheckForCommandOfType(f, out PauseCommand pause)) {
				if (pause.Pause && (round->State == RoundState.Countdown || round->State == RoundState.Play)) {
					// Time stands still until the resume countdown has run out.
					SetState(f, RoundState.Pause);
					f.Global->Time.TimeScale = 0;
					f.Events.Pause(PauseType.Pause);
				}
				else if (!pause.Pause && round->State == RoundState.Pause) {
					SetState(f, RoundState.PauseResume);
					f.Events.Pause(PauseType.ResumeStart);
				}
			}
			
			if (CommandUtil.CheckForCommandOfType(f, out Debug_EndRound _) && 
			    (round->State == RoundState.Countdown || round->State == RoundState.Play)) {
				EndRound(f, GetLeader(round));
			}
			
			if (CommandUtil.CheckForCommandOfType(f, out EndScreenActionPressed action) && 
			    round->State == RoundState.WaitForEndscreenAction && action.Action != EndScreenAction.None) {
				ExitRound(f, action.Action);
			}
			
			// Back to the characters, a new match starts: no bans or picks.
			if (CommandUtil.CheckForCommandOfType(f, out GoBackToCharacterSelectionCommand _)) {
				Array.Clear(f.RuntimeConfig.RoundSettings.BannedAndSelectedLevels);
				f.SystemDisable<LevelSelectionSystem>();
				f.SystemEnable<CharacterSelectionSystem>();
				f.Events.OnGameStateChange(EGameState.CharacterSelection);
			}
			
			if (CommandUtil.CheckForCommandOfType(f, out GoBackToLevelSelectionCommand _)) {
				f.SystemDisable<CharacterSelectionSystem>();
				round->LevelSelection = true;
				f.SystemEnable<LevelSelectionSystem>();
				f.Events.OnGameStateChange(EGameState.LevelSelection);
			}
		}
		
		/// <summary>
		/// Beeps once per whole second and plays the final sound when the countdown is over; true
		/// then.
		/// </summary>
		private static unsafe bool UpdateCountdown(Frame f, Round* round, FP time) {
			var audio = GameSettings.Instance.AudioSettings;
			var elapsed = time - round->StateStart;
			
			while (round->CountdownStep < COUNTDOWN_DURATION && elapsed >= round->CountdownStep) {
				EffectSystem.CreateSoundEffect(f, audio.CountdownBase);
				round->CountdownStep++;
			}
			
			if (elapsed < COUNTDOWN_DURATION) return false;
			
			EffectSystem.CreateSoundEffect(f, audio.CountdownFinal);
			return true;
		}
		
		private static unsafe void UpdatePlay(Frame f, Round* round, RoundSettings settings) {
			round->PlayTime += f.DeltaTime;
			
			// The lobby has no scores, and story rounds are ended by their waves.
			if (settings.CharacterSelection || settings.StoryMode) return;
			
			// Team tournament points are given by the TeamTournamentSystem, which also ends the
			// round after its final slow motion.
			if (!settings.TeamTournament) {
				var killCount = CountKillScores(f, round);
				var killed = killCount > round->KillCount;
				round->KillCount = killCount;
				
				var leader = GetLeader(round);
				
				if (leader >= 0 && *round->Scores(leader) >= GetTargetScore(f)) {
					EndRound(f, leader);
					return;
				}
				
				// In a level that restarts on kills, each kill starts the fight countdown again.
				if (killed && settings.ResetOnKill) {
					SetState(f, RoundState.Countdown);
					return;
				}
			}
			
			if (settings.RoundTimer && round->PlayTime >= settings.RoundTimerLength)
				EndRound(f, GetLeader(round));
		}
		
		/// <summary>
		/// Sums the players' kills into the score of their team ID (in free-for-all every player
		/// has a team ID of its own) and returns all kills.
		/// </summary>
		private static unsafe int CountKillScores(Frame f, Round* round) {
			for (int team = 0; team < Constants.MAX_PLAYABLE_TEAM_ID; team++)
				*round->Scores(team) = 0;
			
			var killCount = 0;
			
			var players = f.GetAllPlayers();
			
			while (players.Next()) {
				var player = players.Current;
				var team = player->TeamID.ID;
				
				if (team >= 0 && team < Constants.MAX_PLAYABLE_TEAM_ID)
					*round->Scores(team) += player->Score.KillCount;
				
				killCount += player->Score.KillCount;
			}
			
			return killCount;
		}
		
		/// <summary>
		/// ModifierSetting.RoundEndPoints holds the points that end a round, by number of players
		/// (the last entry for more), never above MAX_SCORE.
		/// </summary>
		public static unsafe int GetTargetScore(Frame f) {
			var points = GameSettings.Instance.Modifier.RoundEndPoints;
			var playerCount = 0;
			var players = f.GetAllPlayers();
			
			while (players.Next())
				playerCount++;
			
			if (points == null || points.Length == 0) return Constants.MAX_SCORE;
			
			return Math.Min(points[Math.Min(playerCount, points.Length - 1)], Constants.MAX_SCORE);
		}
		
		/// <summary>
		/// The team ID with the highest score, or -1 when no one leads alone.
		/// </summary>
		private static unsafe int GetLeader(Round* round) {
			var leader = -1;
			var best = 0;
			
			for (int team = 0; team < Constants.MAX_PLAYABLE_TEAM_ID; team++) {
				var score = *round->Scores(team);
				
				if (score > best) {
					best = score;
					leader = team;
				}
				else if (score == best) {
					leader = -1;
				}
			}
			
			return leader;
		}
		
		/// <summary>
		/// Writes the round into the best-of-x record of the round settings (RoundScores,
		/// PlayedLevels, NumberOfRoundsPlayed), raises RoundEnd and shows the scores. A winner of -1
		/// is a draw.
		/// </summary>
		public static unsafe void EndRound(Frame f, int winnerTeamID) {
			var round = &f.Global->Round;
			var settings = f.RuntimeConfig.RoundSettings;
			var roundIndex = Math.Min(settings.NumberOfRoundsPlayed, Constants.MAX_PLAYABLE_ROUNDS);
			
			// Best-of rounds count one win per round; the other modes keep the round's points.
			for (int team = 0; team < Constants.MAX_PLAYABLE_TEAM_ID; team++) {
				settings.RoundScores[roundIndex, team] = settings.RoundMode == RoundMode.BOx
					? (team == winnerTeamID ? 1 : 0)
					: *round->Scores(team);
			}
			
			if (roundIndex < Constants.MAX_PLAYABLE_ROUNDS)
				settings.PlayedLevels[roundIndex] = settings.LevelIndex;
			
			settings.NumberOfRoundsPlayed++;
			
			round->EndData = new RoundEndData {
				WinnerTeamID = winnerTeamID,
				ScoreType = settings.TeamMode == TeamMode.Team ? ScoreType.Team : ScoreType.Single,
				RoundIndex = roundIndex,
				KillCount = round->KillCount,
				MatchFinished = IsMatchFinished(settings)
			};
			
			f.Global->Time.TimeScale = FP._1;
			f.Events.RoundEnd(round->EndData);
			SetState(f, RoundState.ScoreDisplay);
		}
		
		/// <summary>
		/// Best-of-x ends when a team has the target round wins (or no round is left), a
		/// championship after its levels, every other mode after one round.
		/// </summary>
		private static bool IsMatchFinished(RoundSettings settings) {
			var rounds = Math.Min(settings.NumberOfRoundsPlayed, Constants.MAX_PLAYABLE_ROUNDS);
			
			switch (settings.RoundMode) {
				case RoundMode.BOx:
					for (int team = 0; team < Constants.MAX_PLAYABLE_TEAM_ID; team++) {
						var wins = 0;
						
						for (int i = 0; i < rounds; i++)
							wins += settings.RoundScores[i, team];
						
						if (wins >= settings.BOxTargetRoundWins) return true;
					}
					
					return rounds >= Constants.MAX_PLAYABLE_ROUNDS;
				
				case RoundMode.Championship:
					return rounds >= Constants.CHAMPIONSHIP_LEVEL_COUNT;
				
				default:
					return true;
			}
		}
		
		/// <summary>
		/// The time the end screen needs to show the round (UISettings.EndscreenTimings) before its
		/// actions are offered.
		/// </summary>
		private static FP GetScoreDisplayDuration(RoundSettings settings, RoundEndData data) {
			var timings = GameSettings.Instance.UiSettings.EndscreenTimings;
			var scoreCount = settings.TeamMode == TeamMode.Team ? 2 : settings.PlayerCount;
			
			var duration = timings.WinScreenDuration + timings.ScoreMovementDuration +
			               scoreCount * timings.DelayBetweenScoreApearences +
			               timings.HeadDisplayStartDelay + data.KillCount * timings.HeadDisplayDelay;
			
			if (settings.StoryMode)
				duration += timings.YellowStarDelay;
			
			if (settings.RoundMode == RoundMode.BOx || settings.RoundMode == RoundMode.Championship)
				duration += timings.RoundRankDelay + timings.FinalPointDistributionDelay + timings.FinalPointDistributionDuration;
			
			if (data.MatchFinished)
				duration += timings.ConfettiDelay + timings.ConfettiDuration;
			
			return duration;
		}
		
		private static void GetRoundExitActions(RoundSettings settings, bool matchFinished, out EndScreenAction left, out EndScreenAction right) {
			left = settings.Online ? EndScreenAction.MainMenu : EndScreenAction.LevelSelection;
			
			if (!matchFinished)
				right = EndScreenAction.Continue;
			else if (settings.Online)
				right = settings.OnlineMatchmaking ? EndScreenAction.NewSearch : EndScreenAction.PrivateLobby;
			else
				right = EndScreenAction.NewRound;
		}
		
		private static unsafe void ExitRound(Frame f, EndScreenAction action) {
			f.Events.RoundExit(action);
			SetState(f, RoundState.Finished);
		}
		
		private static unsafe void SetState(Frame f, RoundState state) {
			f.Global->Round.State = state;
			f.Global->Round.StateStart = f.Global->Time.UnscaledTime;
			f.Global->Round.CountdownStep = 0;
		}
	}
}
