using Photon.Deterministic;
using Quantum.Core;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems {
	/// <summary>
	/// Moves each platform of the level between its settings' Position and EndPosition, one way in
	/// Duration and easing into each turn, with its colliders on it. What stands on a collider and
	/// the portals riding the platform are carried along.
	/// </summary>
	public class MovingPlatformSystem : SystemBase {
		/// <summary>
		/// How far above and below the feet a player is taken as standing on a collider.
		/// </summary>
		static readonly FP StandingDistance = FP._0_10;
		
		public override unsafe void OnInit(Frame f) {
			var platforms = ((LevelData) f.Map.UserAsset.Instance).MovingPlatforms;
			
			for (int i = 0; i < platforms.Length; i++) {
				var platform = f.CreateMovingPlatform();
				platform->Fields.SettingsIndex = i;
				platform->Transform2D.Position = platforms[i].Position;
				
				for (int s = 0; s < platforms[i].Shapes.Length; s++) {
					var shape = platforms[i].Shapes[s];
					var collider = f.CreateMovingPlatformCollider();
					
					collider->DynamicBody.InitKinematic(shape.Shape);
					collider->DynamicBody.Layer = GameSettings.Instance.DynamicLevelLayer;
					collider->DynamicWall.Type = shape.WallType;
					collider->TransformParent.Parent = platform->EntityRef;
					collider->TransformParent.Offset = new Transform2D { Position = shape.Offset, Rotation = shape.RotationOffset };
					PlaceChild(&collider->Transform2D, platform->Transform2D, collider->TransformParent.Offset);
				}
			}
		}
		
		public override unsafe void Update(Frame f) {
			var platforms = ((LevelData) f.Map.UserAsset.Instance).MovingPlatforms;
			var movingPlatforms = f.GetAllMovingPlatforms();
			
			while (movingPlatforms.Next()) {
				var platform = movingPlatforms.Current;
				var settings = platforms[platform->Fields.SettingsIndex];
				var delta = GetPosition(settings, f.Global->Time.Time) - platform->Transform2D.Position;
				
				if (delta.IsZero()) continue;
				
				// Who stands on the platform is found before it moves away from under them.
				var players = f.GetAllPlayers();
				
				while (players.Next()) {
					if (StandsOn(f, players.Current, platform->EntityRef))
						players.Current->Transform2D.Position += delta;
				}
				
				platform->Transform2D.Position += delta;
				
				var colliders = f.GetAllMovingPlatformColliders();
				
				while (colliders.Next()) {
					var collider = colliders.Current;
					
					if (collider->TransformParent.Parent == platform->EntityRef)
						PlaceChild(&collider->Transform2D, platform->Transform2D, collider->TransformParent.Offset);
				}
				
				var teleporters = f.GetAllTeleporters();
				
				while (teleporters.Next()) {
					for (int i = 0; i < teleporters.Current->Fields.PortalsSize; i++) {
						var portal = teleporters.Current->Fields.Portals(i);
						
						if (portal->OnMovingPlatform && portal->MovingPlatform == platform->Fields.SettingsIndex)
							portal->Transform.Position += delta;
					}
				}
			}
		}
		
		/// <summary>
		/// Where the platform is at a time: it starts at Position, reaches EndPosition after Duration
		/// and is back after twice that, easing in and out of each turn.
		/// </summary>
		public static FPVector2 GetPosition(MovingPlatformSettings settings, FP time) {
			if (settings.Duration <= 0) return settings.Position;
			
			var t = FPMath.Repeat(time, settings.Duration * 2) / settings.Duration;
			
			if (t > 1) t = 2 - t;
			
			return FPVector2.Lerp(settings.Position, settings.EndPosition, (1 - FPMath.Cos(t * FP.Pi)) / 2);
		}
		
		static unsafe void PlaceChild(Transform2D* child, Transform2D parent, Transform2D offset) {
			child->Position = parent.TransformPoint(offset.Position);
			child->Rotation = parent.TransformDirection(offset.Rotation);
		}
		
		/// <summary>
		/// An active player stands on the platform when a short ray down from its feet, in the middle
		/// or at either side of its shape, meets one of the platform's colliders first.
		/// </summary>
		static unsafe bool StandsOn(Frame f, Player* player, EntityRef platform) {
			if (!PlayerSystem.IsActive(player)) return false;
			
			var extents = GameSettings.Instance.PlayerSettings.Shape.BoxExtents;
			
			for (int side = -1; side <= 1; side++) {
				var origin = PlayerSystem.Feet(player) + new FPVector2(side * extents.X, StandingDistance);
				
				if (!f.FirstRaycastHit(origin, new FPVector2(0, -1), StandingDistance * 2, out var hit, GameSettings.Instance.DynamicLevelMask, DynamicScene.LinecastOptions.SkipStatic)) continue;
				
				var entity = (Entity*) hit.Entity;
				
				if (entity->Type == EntityTypes.MovingPlatformCollider && ((MovingPlatformCollider*) entity)->TransformParent.Parent == platform) return true;
			}
			
			return false;
		}
	}
}
