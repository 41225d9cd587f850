/*
 * Each frame, every death trigger that has an area kills each living player whose hitbox overlaps
 * it. The trigger entity is passed as the killer, and the pieces are flung away from the trigger's
 * position.
 */
using Quantum.Core;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems {
	public class DeathTriggerSystem : SystemBase {
		public override unsafe void Update(Frame f) {
			using (var deathTriggers = f.GetAllDeathTriggers()) {
				for (var deathTriggerIndex = 0; deathTriggerIndex < deathTriggers.Count; deathTriggerIndex++) {
					var deathTrigger = deathTriggers[deathTriggerIndex].DeathTrigger;
					var deathTriggerEntity = deathTriggers[deathTriggerIndex].Entity;
					
					if (!deathTrigger->Trigger.HasArea()) {
						continue;
					}
					
					var transform2D = Entity.GetTransform2DOrDefault(deathTriggerEntity);
					var players = f.GetAllPlayers();
					
					while (players.Next()) {
						var player = players.Current;
						
						//Check that the player is alive and overlaps with the deathTrigger
						if (player->PlayerDeath.State == DeathState.Alive && 
						    PhysicsUtil.ColliderOverlap(transform2D, deathTrigger->Trigger, player->Transform2D, player->PlayerHitbox.Trigger)) {
							
							// The trigger's position is the centre of the radial force in
							// KillPlayer, and the angle points from it to the player, so the
							// pieces fly outward.
							var position2D = transform2D.Position;
							
							//calculate angle
							var angle = FPMathUtil.RadAngleFromDirection(player->Transform2D.Position - position2D);
							
							DeathSystem.KillPlayer(
								f,
								player,
								deathTriggerEntity->EntityRef,
								angle,
								position2D,
								f.Global->Time.Time
							);
						}
					}
				}
			}
		}
	}
}
