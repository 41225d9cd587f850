using System;
using Photon.Deterministic;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems {
	/// <summary>
	/// A living player touching a full crate takes its ammunition up to the maximum; the empty
	/// crate fills again after the respawn duration the round settings pick.
	/// </summary>
	public class AmmunitionSystem : SystemBase {
		public override unsafe void OnInit(Frame f) {
			// One crate for each position stored in the level asset, all full at the start.
			var positions = ((LevelData) f.Map.UserAsset).AmmunitionCrates;
			
			for (var i = 0; i < positions.Length; i++) {
				var crate = f.CreateAmmunitionCrate();
				crate->Transform2D.Position = positions[i];
				crate->RespawnableAmmunition.Enabled = true;
			}
		}
		
		public override unsafe void Update(Frame f) {
			var bounds = GameSettings.Instance.AmmunitionSettings.Collider;
			var collider = new Collider2D { Extends = bounds.Extents, Offset = bounds.Center };
			var maxAmmunition = GameSettings.Instance.PlayerSettings.MaxAmmunition;
			var time = f.Global->Time.Time;
			var crates = f.GetAllAmmunitionCrates();
			
			while (crates.Next()) {
				var crate = crates.Current;
				var ammunition = &crate->RespawnableAmmunition;
				
				if (!ammunition->Enabled) {
					if (time < ammunition->RespawnTime) continue;
					
					ammunition->Enabled = true;
					EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.AmmunitionRespawn, crate->Transform2D.Position);
					continue;
				}
				
				var players = f.GetAllPlayers();
				
				while (players.Next()) {
					var player = players.Current;
					
					if (player->PlayerDeath.State != DeathState.Alive && player->PlayerDeath.State != DeathState.Invincible) continue;
					if (player->Shots.Count >= maxAmmunition) continue;
					if (!PhysicsUtil.ColliderOverlap(crate->Transform2D, collider, player->Transform2D, player->PlayerHitbox.Trigger)) continue;
					
					player->Shots.Count = maxAmmunition;
					ammunition->Enabled = false;
					ammunition->RespawnTime = time + RespawnDuration(f);
					
					EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.AmmunitionPickup, crate->Transform2D.Position);
					f.Events.IncreaseStat(StatType.AmmunitionCollected, player->Fields.PlayerRef, FP._1);
					break;
				}
			}
		}
		
		/// <summary>
		/// RoundSettings.AmmunitionRespawnTime picks one of the configured durations (seconds).
		/// </summary>
		private static unsafe FP RespawnDuration(Frame f) {
			var durations = GameSettings.Instance.AmmunitionSettings.AmmunitionRespawnDurations;
			var index = Math.Min(f.RuntimeConfig.RoundSettings.AmmunitionRespawnTime, durations.Length - 1);
			
			return durations[index] / AmmunitionSpawnMultiplier(f.Global->Time.Time);
		}
		
		/// <summary>
		/// Currently a constant 1 regardless of time, so ammunition spawning is never scaled.
		/// </summary>
		public static FP AmmunitionSpawnMultiplier(FP time) {
			return 1;
		}
	}
}
