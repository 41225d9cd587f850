using Photon.Deterministic;
using Quantum.Collections;
using Quantum.Core;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Util;
using static Quantum.Retimed.Util.FPMathUtil;

namespace Quantum.Retimed.Systems {
	public class DeathSystem : SystemBase {
		/// <summary>
		/// Steps dead players through Dead, Respawn, Reasembly and Invincible back to Alive, each
		/// state lasting its PlayerSettings duration (Respawn one frame).
		/// </summary>
		public override unsafe void Update(Frame f) {
			var settings = GameSettings.Instance.PlayerSettings;
			var time = f.Global->Time.Time;
			var players = f.GetAllPlayers();
			
			while (players.Next()) {
				var player = players.Current;
				var death = &player->PlayerDeath;
				
				switch (death->State) {
					case DeathState.Dead:
						var flying = f.GetAllDestructionPieces();
						
						// The physics step flies the pieces; they spin by their own angular velocity.
						while (flying.Next()) {
							if (flying.Current->Fields.Parent == player->EntityRef)
								flying.Current->Transform2D.Rotation += flying.Current->Destruction.AngularVelocity * f.Global->Time.DeltaTime * flying.Current->LocalTime.Scale;
						}
						
						AdvanceDeathStateIfNecessary(death, settings.DeathRespawnDuration, time);
						break;
					case DeathState.Respawn:
						Respawn(f, player);
						AdvanceDeathStateIfNecessary(death, 0, time);
						break;
					case DeathState.Reasembly:
						var progress = FPMath.Clamp01((time - death->LastStateChange) / settings.DeathReasemblyDuration);
						var pieces = f.GetAllDestructionPieces();
						var advanced = AdvanceDeathStateIfNecessary(death, settings.DeathReasemblyDuration, time);
						
						while (pieces.Next()) {
							var piece = pieces.Current;
							
							if (piece->Fields.Parent != player->EntityRef) continue;
							
							// The pieces fly back onto the body and go once it stands whole.
							if (advanced)
								f.DestroyDestructionPiece(piece);
							else
								piece->Transform2D = Lerp(piece->Fields.StartPosition, piece->Fields.EndPosition, settings.ReasemblyEase.Evaluate(progress));
						}
						break;
					case DeathState.Invincible:
						// Invincible is the last state, so the step goes back to Alive.
						if (AdvanceDeathStateIfNecessary(death, settings.DeathInvincibleDuration, time))
							death->State = DeathState.Alive;
						break;
				}
			}
		}
		
		/// <summary>
		/// Breaks the player into its death pieces, flung away from position and along angle, and
		/// raises OnPlayerDied and the death and kill stats.
		/// </summary>
		public static unsafe void KillPlayer(Frame f, Player* player, EntityRef killer, FP angle, FPVector2 position, FP time) {
			var settings = GameSettings.Instance.PlayerSettings;
			var skin = GameSettings.Instance.CharacterSkinSettings[player->PlayerSkin.BaseSkinID];
			var colliders = skin.AnimationSettings.GetDeathColliders(player->PlayerAnimation, player->PlayerSkin.SubSkinID);
			var direction = DirectionFromRadAngle(angle);
			
			player->PlayerDeath.State = DeathState.Dead;
			player->PlayerDeath.LastStateChange = time;
			
			for (var i = 0; i < colliders.Length && i < Constants.MAX_PIECE_COUNT; i++) {
				var offset = new Transform2D { Position = colliders[i].Position, Rotation = colliders[i].Rotation };
				
				// Death colliders are stored facing right, like the bones.
				if (player->PlayerAnimation.Direction) {
					offset.Position = offset.Position.FlipX();
					offset.Rotation = -offset.Rotation;
				}
				
				var piece = f.CreateDestructionPiece();
				piece->Transform2D.Position = player->Transform2D.Position + offset.Position;
				piece->Transform2D.Rotation = offset.Rotation;
				piece->Fields.RootOffset = offset;
				piece->Fields.StartTime = time;
				piece->Fields.Parent = (EntityRefPlayer) player->EntityRef;
				piece->Fields.PieceID = i;
				
				piece->LocalTime.Reset();
				piece->DynamicBody.InitDynamic(new DynamicShapeConfig { ColliderType = DynamicShapeType.Box, BoxExtents = colliders[i].Extends });
				piece->DynamicBody.Layer = GameSettings.Instance.DeadPartLayer;
				piece->DynamicBody.Restitution = settings.DestructionPieceMaterial.Instance?.Restitution ?? 0;
				piece->DynamicBody.Velocity = (piece->Transform2D.Position - position).Normalized * settings.RadialDeathForce + direction * settings.DirectionDeathForce;
				piece->Destruction.AngularVelocity = FPMath.Clamp(f.RNG->Next(-settings.AngularDeathForce, settings.AngularDeathForce), -settings.MaxAngularDeathRotation, settings.MaxAngularDeathRotation);
			}
			
			EffectSystem.CreateSoundEffect(f, skin.DeathSound, player->Transform2D.Position);
			EffectSystem.CreateParticleEffect(f, skin.DeathParticle, player->Transform2D.Position, angle);
			
			f.Events.OnPlayerDied(player->EntityRef);
			f.Events.IncreaseStat(StatType.DeathCount, player->Fields.PlayerRef, FP._1);
			
			// The killer's score is what the RoundSystem counts towards the round's end.
			if (killer.Type == EntityTypes.Player && killer != player->EntityRef) {
				f.GetPlayer((EntityRefPlayer) killer)->Score.KillCount++;
				f.Events.IncreaseStat(StatType.KillCount, f.GetPlayer((EntityRefPlayer) killer)->Fields.PlayerRef, FP._1);
			}
		}
		
		/// <summary>
		/// Puts the player on the spawn point farthest from the other living players and lets its
		/// pieces start from where they lie towards their place on the body.
		/// </summary>
		private static unsafe void Respawn(Frame f, Player* player) {
			var spawnPoints = ((LevelData) f.Map.UserAsset).SpawnPoints;
			var bestDistance = FP.MinValue;
			
			for (var i = 0; i < spawnPoints.Length; i++) {
				var closest = FP.MaxValue;
				var others = f.GetAllPlayers();
				
				while (others.Next()) {
					if (others.Current == player || others.Current->PlayerDeath.State != DeathState.Alive) continue;
					
					closest = FPMath.Min(closest, (others.Current->Transform2D.Position - spawnPoints[i]).SqrMagnitude);
				}
				
				if (closest <= bestDistance) continue;
				
				bestDistance = closest;
				player->Transform2D.Position = spawnPoints[i];
			}
			
			// It comes back at rest and with its start ammunition, as when it spawned.
			player->PlayerMovement.Velocity = FPVector2.Zero;
			player->Shots.Count = GameSettings.Instance.PlayerSettings.StartAmmunition;
			
			var pieces = f.GetAllDestructionPieces();
			
			while (pieces.Next()) {
				var piece = pieces.Current;
				
				if (piece->Fields.Parent != player->EntityRef) continue;
				
				piece->DynamicBody.Enabled = false;
				piece->Fields.StartPosition = piece->Transform2D;
				piece->Fields.EndPosition = new Transform2D {
					Position = player->Transform2D.Position + piece->Fields.RootOffset.Position,
					Rotation = piece->Fields.RootOffset.Rotation
				};
			}
			
			EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.PlayerRespawn, player->Transform2D.Position);
		}
		
		private static unsafe bool AdvanceDeathStateIfNecessary(PlayerDeath* death, FP duration, FP currenTime) {
			// Moves forward by exactly one duration, so the state timing does not drift, but only
			// one state is advanced per call even when several have passed.
			if (death->LastStateChange + duration < currenTime) {
				death->State++;
				death->LastStateChange += duration;
				
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Chooses the nearest hit that passes the enemy, invincibility and kill rules; returns
		/// false and a null enemy when none passes.
		/// </summary>
		public static unsafe bool FindClosestEnemyToKill(
			Frame f,
			DynamicHits hits,
			FPVector2 start,
			bool allowSuecide,
			bool allowTeamKill,
			EntityRef shooter,
			int teamID,
			out Entity* hitEnemy,
			out FPVector2 impactPosition) {
			impactPosition = FPVector2.Zero;
			hitEnemy = null;
			
			var minDistanceSqr = FP.MaxValue;
			
			for (int i = 0; i < hits.Count; i++) {
				var hit = hits[i];
				
				//Get the closest hit point and try to hit it
				var distanceSqr = (hit.Point - start).SqrMagnitude;
				
				//We don't do distance check here. This is done via a custom filter so the closest "allowed" entity is hit
				if (distanceSqr >= minDistanceSqr) continue;
				
				var entity = (Entity*) hit.Entity;
				var enemy = Entity.GetEnemy(entity);
				var team = Entity.GetTeamID(entity);
				var time = Entity.GetLocalTime(entity);
				
				// Hits without enemy, team or local-time components, or still within
				// invincibility, never count.
				if (enemy == null || team == null || time == null || enemy->InvincibleEndTime > time->Time)
					continue;
				
				var hitEnemyTeam = team->ID;
				var hitEnemyEntity = entity->EntityRef;
				
				//Check if we allowed that people can kill themselfs or their own team
				if (!AllowKill(f, allowSuecide, allowTeamKill, shooter == hitEnemyEntity, teamID == hitEnemyTeam)) continue;
				
				//For now, we take a static check point as the body is only sprite and the sprite is not really relevant for killing actually. So the visible hit point
				//and the actual point where the player should be doesn't match. (They might be a few pixels off)
				impactPosition = hit.Point;
				hitEnemy = entity;
				minDistanceSqr = distanceSqr;
			}
			
			// True only if a hit was accepted, since acceptance lowers the minimum below
			// FP.MaxValue.
			return minDistanceSqr < FP.MaxValue;
		}
		
		public static bool AllowKill(Frame f, bool allowSuecide, bool allowTeamKill, bool entityEquals, bool teamEquals) {
			// No kills are allowed during character selection, whatever the flags.
			if (f.RuntimeConfig.RoundSettings.CharacterSelection) return false;
			
			if (allowSuecide && allowTeamKill) return true;
			
			// Suicide only: yourself or any other team; teammates are protected.
			if (allowSuecide) return entityEquals || !teamEquals;
			
			// Team kill only: anyone but yourself.
			if (allowTeamKill) return !entityEquals;
			
			// Neither flag: only other teams, which also excludes yourself because you share your
			// own team.
			return !teamEquals;
		}
	}
}
