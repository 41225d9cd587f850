using Photon.Deterministic;
using Quantum.Retimed.Assets;

namespace Quantum.Retimed.Systems {
	/// <summary>
	/// Team mode under tournament rules: the team that puts down the whole other team gets a point.
	/// Dead players wait for the point; time slows along the TeamTournamentSettings curve after it.
	/// </summary>
	public class TeamTournamentSystem : SystemBase {
		public override void OnInit(Frame f) {
			if (!f.RuntimeConfig.RoundSettings.TeamTournament)
				f.SystemDisable<TeamTournamentSystem>();
		}
		
		public override unsafe void Update(Frame f) {
			// Pauses, countdowns and the end screen hold the tournament where it is.
			if (f.Global->Round.State != RoundState.Play) return;
			
			var tournament = &f.Global->TeamTournament;
			var settings = GameSettings.Instance.TeamTournament;
			
			tournament->StateTime += f.DeltaTime;
			
			switch (tournament->State) {
				case TeamTournamentState.Play:
					HoldDeadPlayers(f);
					
					if (TryGetPointTeam(f, out var team)) {
						tournament->PointTeamID = team;
						
						if (team >= 0) {
							var round = &f.Global->Round;
							*round->Scores(team) += 1;
							round->KillCount++;
							f.Events.ShowIngameMessage(EIngameMessage.PointForTeam, team);
							
							if (*round->Scores(team) >= RoundSystem.GetTargetScore(f)) {
								SetState(tournament, TeamTournamentState.TransitionFinish);
								break;
							}
						}
						
						SetState(tournament, TeamTournamentState.WaitForPlayerRespawn);
					}
					break;
				
				case TeamTournamentState.WaitForPlayerRespawn:
					f.Global->Time.TimeScale = GetSlowmotionTimeScale(settings, tournament->StateTime);
					
					if (tournament->StateTime < settings.SpawnDelay)
						HoldDeadPlayers(f);
					else if (tournament->StateTime >= settings.SlowmotionDuration && AllPlayersAlive(f))
						SetState(tournament, TeamTournamentState.Play);
					break;
				
				case TeamTournamentState.TransitionFinish:
					HoldDeadPlayers(f);
					f.Global->Time.TimeScale = GetSlowmotionTimeScale(settings, tournament->StateTime);
					
					if (tournament->StateTime >= settings.SlowmotionDuration)
						RoundSystem.EndRound(f, tournament->PointTeamID);
					break;
			}
		}
		
		/// <summary>
		/// The curve runs over the normalised slow-motion duration; afterwards time is normal.
		/// </summary>
		private static FP GetSlowmotionTimeScale(TeamTournamentSettings settings, FP time) {
			if (time >= settings.SlowmotionDuration) return FP._1;
			
			return settings.SlowmotionCurve.Evaluate(time / settings.SlowmotionDuration);
		}
		
		/// <summary>
		/// True when a team of 0 or 1 has players left standing and the other none; that team is
		/// given. When both went down together, true with team -1.
		/// </summary>
		private static unsafe bool TryGetPointTeam(Frame f, out int team) {
			var playerCounts = stackalloc int[2];
			var aliveCounts = stackalloc int[2];
			var players = f.GetAllPlayers();
			
			while (players.Next()) {
				var player = players.Current;
				var id = player->TeamID.ID;
				
				if (id < 0 || id > 1) continue;
				
				playerCounts[id]++;
				
				if (IsAlive(player))
					aliveCounts[id]++;
			}
			
			team = -1;
			
			if (playerCounts[0] == 0 || playerCounts[1] == 0) return false;
			if (aliveCounts[0] > 0 && aliveCounts[1] > 0) return false;
			
			if (aliveCounts[0] > 0) team = 0;
			else if (aliveCounts[1] > 0) team = 1;
			
			return true;
		}
		
		/// <summary>
		/// Keeps dead players dead: their death state restarts each frame, so the DeathSystem does
		/// not respawn them.
		/// </summary>
		private static unsafe void HoldDeadPlayers(Frame f) {
			var players = f.GetAllPlayers();
			
			while (players.Next()) {
				var death = &players.Current->PlayerDeath;
				
				if (death->State == DeathState.Dead)
					death->LastStateChange = f.Global->Time.Time;
			}
		}
		
		private static unsafe bool AllPlayersAlive(Frame f) {
			var players = f.GetAllPlayers();
			
			while (players.Next()) {
				if (!IsAlive(players.Current)) return false;
			}
			
			return true;
		}
		
		private static unsafe bool IsAlive(Player* player) {
			return player->PlayerDeath.State == DeathState.Alive || player->PlayerDeath.State == DeathState.Invincible;
		}
		
		private static unsafe void SetState(TeamTournament* tournament, TeamTournamentState state) {
			tournament->State = state;
			tournament->StateTime = 0;
		}
	}
}
