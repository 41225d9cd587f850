/*
 * Each frame, every bullet-destroy trigger that has an area removes each bullet whose circle
 * overlaps it. Unless the trigger is silent, it plays a destroy sound and particle at the bullet.
 * The removal counts as a missed shot for the AchievementSystem when a player fired the bullet.
 */
using Quantum.Core;
using Quantum.Retimed.Util;
using static Quantum.Retimed.Systems.AchievementSystem;

namespace Quantum.Retimed.Systems {
	public class BulletDestroyTriggerSystem : SystemBase {
		public override unsafe void Update(Frame f) {
			using (var destoryBulletTriggers = f.GetAllBulletDestroyTriggers()) {
				for (var triggerIndex = 0; triggerIndex < destoryBulletTriggers.Count; triggerIndex++) {
					var destoryBulletTrigger = destoryBulletTriggers[triggerIndex].BulletDestroyTrigger;
					var destoryBulletTriggerEntity = destoryBulletTriggers[triggerIndex].Entity;
					
					// A trigger without area cannot overlap anything, so it is skipped before its
					// transform and the bullets are read.
					if (!destoryBulletTrigger->Trigger.HasArea()) {
						continue;
					}
					
					var transform2D = Entity.GetTransform2DOrDefault(destoryBulletTriggerEntity);
					var bullets = f.GetAllBullets();
					
					while (bullets.Next()) {
						var bullet = bullets.Current;
						// The bullet is tested as a circle of its configured collider radius
						// around its transform.
						var bulletCollider = Collider2D.CreateCircle(bullet->BulletComponent.Settings.ColliderRadius);
						
						if (!PhysicsUtil.ColliderOverlap(transform2D, destoryBulletTrigger->Trigger, bullet->Transform2D, bulletCollider)) continue;
						
						if (!destoryBulletTrigger->Silent) {
							EffectSystem.CreateSoundEffect(
								f,
								GameSettings.Instance.AudioSettings.BulletvBulletDestroy,
								bullet->Transform2D.Position
							);
							//Create some effects
							EffectSystem.CreateParticleEffect(
								f,
								GameSettings.Instance.ParticleSettings.BulletDestroy,
								bullet->Transform2D.Position
							);
						}
						
						//set achievement stuff
						SetMissedShotIfShooterIsPlayer(f, bullet->BulletComponent.ShooterID);
						
						f.DestroyBullet(bullet);
					}
				}
			}
		}
	}
}
