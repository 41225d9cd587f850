using Photon.Deterministic;
using Quantum.Collections;
using Quantum.Core;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Util;
using static Quantum.Retimed.Util.FPMathUtil;

namespace Quantum.Retimed.Systems {
	public class DeathSystem : SystemBase {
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
