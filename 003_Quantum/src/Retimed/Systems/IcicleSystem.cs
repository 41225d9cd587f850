using Photon.Deterministic;
using Quantum.Core;
using Quantum.Retimed.Components;
using Quantum.Retimed.Components.Enemy;
using Quantum.Retimed.Props;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Util;
using static Quantum.Retimed.Util.FPMathUtil;

namespace Quantum.Retimed.Systems {
	public class IcicleSystem : SystemBase {
		/// <summary>
		/// Overlaps test only dynamic colliders and linecasts only static ones.
		/// </summary>
		private const DynamicScene.OverlapOptions      SkipNormalAndStatic = DynamicScene.OverlapOptions.SkipNormal | DynamicScene.OverlapOptions.SkipStatic;
		private const DynamicScene.LinecastOptions SkipNormalAndDynamic = DynamicScene.LinecastOptions.SkipNormal | DynamicScene.LinecastOptions.SkipDynamic;
		
		public override unsafe void OnInit(Frame f) {
			// One icicle is created for each position stored in the level asset.
			IciclePosition[] icicles = ((LevelData) f.Map.UserAsset).Icicles;
			
			for (int i = 0; i < icicles.Length; i++) {
				Icicle* icicle = f.CreateIcicle();
				
				icicle->Fields.StartPosition = icicles[i].StartPosition;
				
				icicle->DynamicBody.InitKinematic(GameSettings.Instance.IcicleSettings.WallCollider);
				// Icicles start with their wall body disabled and their danger trigger off.
				icicle->DynamicBody.Enabled = false;
				icicle->DynamicBody.Layer = GameSettings.Instance.DynamicLevelLayer;
				// A plain solid wall on every side: no bounce, pass or climb flags.
				icicle->DynamicWall.Type = 0;
				icicle->DangerTrigger.Disabled = true;
				icicle->DangerTrigger.Trigger = GameSettings.Instance.IcicleSettings.DangerTrigger;
				icicle->LocalTime.Reset();
			}
		}
		
		/// <summary>
		/// An icicle hangs until a bullet hits it or a player is below it, then falls (in its own
		/// local time), killing the players it meets, lays on the ground as a wall for LayingDuration,
		/// breaks (a bullet breaks it at once) and grows again at its start for RespawnDuration.
		/// </summary>
		public override unsafe void Update(Frame f) {
			var settings = GameSettings.Instance.IcicleSettings;
			var icicles = f.GetAllIcicles();
			
			while (icicles.Next()) {
				var icicle = icicles.Current;
				var fields = &icicle->Fields;
				var time = icicle->LocalTime.Time;
				Bullet* bullet;
				
				switch (fields->State) {
					case IcicleState.Start:
						Hang(icicle);
						break;
					case IcicleState.Hanging:
						bullet = BulletSystem.BulletPolygonIntersection(f, settings.Collider, icicle->Transform2D.Position);
						
						if (bullet != null) {
							SetBullet(f, icicle, bullet);
							Fall(f, icicle);
						} else if (PlayerBelow(f, icicle, settings)) {
							Fall(f, icicle);
						}
						break;
					case IcicleState.Falling:
						UpdateFalling(f, icicle, settings);
						break;
					case IcicleState.Laying:
						bullet = BulletSystem.BulletPolygonIntersection(f, settings.Collider, icicle->Transform2D.Position);
						
						if (bullet != null) {
							SetBullet(f, icicle, bullet);
							fields->HitByBullet = true;
							fields->ImpactPosition = bullet->Transform2D.Position;
							fields->ImpactDirection = RadAngleFromDirection(bullet->BulletComponent.Velocity);
						}
						
						if (bullet != null || time >= fields->NextStateChange) {
							fields->State = IcicleState.Respawning;
							fields->NextStateChange = time + settings.RespawnDuration;
							icicle->DynamicBody.Enabled = false;
							EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.IceDestroy, icicle->Transform2D.Position);
						}
						break;
					case IcicleState.Respawning:
						if (time >= fields->NextStateChange) Hang(icicle);
						break;
				}
			}
		}
		
		static unsafe void Hang(Icicle* icicle) {
			icicle->Fields.State = IcicleState.Hanging;
			icicle->Fields.Speed = 0;
			icicle->Fields.HitByBullet = false;
			icicle->Fields.Bullet = EntityRef.None;
			icicle->Fields.ShooterID = EntityRef.None;
			icicle->TeamID.ID = -2;
			icicle->Transform2D.Position = icicle->Fields.StartPosition;
			icicle->DynamicBody.Enabled = false;
			icicle->DangerTrigger.Disabled = true;
		}
		
		/// <summary>
		/// The icicle takes the shooter's colour and team and the kills it makes count for the shooter.
		/// </summary>
		static unsafe void SetBullet(Frame f, Icicle* icicle, Bullet* bullet) {
			icicle->Fields.Bullet = bullet->EntityRef;
			icicle->Fields.ShooterID = bullet->BulletComponent.ShooterID;
			
			var shooter = f.GetEntity(icicle->Fields.ShooterID);
			// A shot icicle belongs to the shooter's team (PhysicsUtil.IsOwnIcicle, the slow-motion rules).
			icicle->TeamID.ID = Entity.GetTeamIDOrMinusTwo(shooter);
			
			if (shooter != null && shooter->Type == EntityTypes.Player)
				icicle->Fields.ColorID = ((Player*) shooter)->PlayerSkin.ColorID;
		}
		
		static unsafe void Fall(Frame f, Icicle* icicle) {
			var modifier = GameSettings.Instance.Modifier;
			
			icicle->Fields.State = IcicleState.Falling;
			icicle->Fields.Speed = 0;
			icicle->DangerTrigger.Disabled = false;
			icicle->DangerTrigger.Owner = icicle->Fields.ShooterID;
			icicle->DangerTrigger.SlowOwnEntityID = modifier.SlowOwnIcicle;
			icicle->DangerTrigger.SlowOwnTeamID = modifier.SlowTeamIcicle;
			EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.IceLosen, icicle->Transform2D.Position);
		}
		
		/// <summary>
		/// Gravity speeds the fall up; the tip stops on the first static collider below it, where the
		/// icicle lays as a wall. Every player the death trigger meets on the way is killed, as the
		/// icicle rules of the modifier allow.
		/// </summary>
		static unsafe void UpdateFalling(Frame f, Icicle* icicle, IcicleSettings settings) {
			var fields = &icicle->Fields;
			var deltaTime = f.Global->Time.DeltaTime * icicle->LocalTime.Scale;
			
			fields->Speed += settings.Gravity * deltaTime;
			
			var distance = fields->Speed * deltaTime;
			var tip = icicle->Transform2D.Position + settings.TipOffset;
			
			if (f.FirstRaycastHit(tip, new FPVector2(0, -1), distance, out var hit, GameSettings.Instance.LevelMask, SkipNormalAndDynamic)) {
				icicle->Transform2D.Position.Y = hit.Point.Y - settings.TipOffset.Y;
				fields->State = IcicleState.Laying;
				fields->NextStateChange = icicle->LocalTime.Time + settings.LayingDuration;
				icicle->DynamicBody.Enabled = true;
				icicle->DangerTrigger.Disabled = true;
				EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.IceDrop, icicle->Transform2D.Position);
			} else {
				icicle->Transform2D.Position.Y -= distance;
			}
			
			var modifier = GameSettings.Instance.Modifier;
			var deathTrigger = settings.DeathTrigger.ColliderType == DynamicShapeType.Circle
				? Collider2D.CreateCircle(settings.DeathTrigger.CircleRadius)
				: new Collider2D { Extends = settings.DeathTrigger.BoxExtents };
			var killer = fields->ShooterID == EntityRef.None ? icicle->EntityRef : fields->ShooterID;
			var killerTeam = Entity.GetTeamIDOrMinusTwo(f.GetEntity(fields->ShooterID));
			var players = f.GetAllPlayers();
			
			while (players.Next()) {
				var player = players.Current;
				
				if (player->PlayerDeath.State != DeathState.Alive ||
				    !PhysicsUtil.ColliderOverlap(icicle->Transform2D, deathTrigger, player->Transform2D, player->PlayerHitbox.Trigger) ||
				    !DeathSystem.AllowKill(f, modifier.AllowIcicleSuecide, modifier.AllowIcicleTeamKill, killer == player->EntityRef, killerTeam == player->TeamID.ID)) continue;
				
				DeathSystem.KillPlayer(f, player, killer, RadAngleFromDirection(player->Transform2D.Position - icicle->Transform2D.Position), icicle->Transform2D.Position, f.Global->Time.Time);
			}
		}
		
		/// <summary>
		/// A living player under the icicle's death trigger, with no static collider between the tip
		/// and the player.
		/// </summary>
		static unsafe bool PlayerBelow(Frame f, Icicle* icicle, IcicleSettings settings) {
			var tip = icicle->Transform2D.Position + settings.TipOffset;
			var width = settings.DeathTrigger.BoxExtents.X + settings.DeathTrigger.CircleRadius;
			var players = f.GetAllPlayers();
			
			while (players.Next()) {
				var player = players.Current;
				var position = player->Transform2D.Position + player->PlayerHitbox.Trigger.Offset;
				
				if (player->PlayerDeath.State != DeathState.Alive || position.Y >= tip.Y ||
				    FPMath.Abs(position.X - tip.X) > width + player->PlayerHitbox.Trigger.Extends.X) continue;
				
				using (var hits = f.Scene.Linecast(tip, new FPVector2(tip.X, position.Y), GameSettings.Instance.LevelMask, SkipNormalAndDynamic)) {
					if (hits.Count == 0) return true;
				}
			}
			
			return false;
		}
	}
}
