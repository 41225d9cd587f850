/*
 * Moves every bullet once per frame and resolves what it meets: first players, enemies and walls
 * along its way, then other bullets. Update runs MoveBullet for each bullet and records each
 * surviving bullet's path of the frame into the reused _paths array. After that, CollideBullets
 * tests those paths pairwise as swept circles. The trail lives inline in BulletComponent:
 * Positions[0] is the head, older points follow, and SegmentIndicies mark where segments start.
 * AddTrailPoint and MovePositions keep it. The static intersection helpers let other systems, such
 * as IcicleSystem, find a bullet touching a shape.
 */
using System;
using System.Linq;
using Photon.Deterministic;
using Quantum.Collections;
using Quantum.Core;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems {
	public class BulletSystem : SystemBase {
		/// <summary>
		/// The way a bullet took this frame: points with their times as fractions of the frame, for
		/// the bullet against bullet test.
		/// </summary>
		private struct FramePath {
			/// <summary>
			/// Holds the bullet's Bullet* as an IntPtr; CollideBullets casts it back.
			/// </summary>
			public IntPtr Bullet;
			/// <summary>
			/// Number of valid entries in Points and Timings; 0 marks a bullet that already took
			/// part in a bullet collision this frame, so CollideBullets skips it.
			/// </summary>
			public int Count;
			/// <summary>
			/// Sized MAX_MOVEMENT_ITERATIONS + 1: the start point plus at most one point per
			/// movement iteration.
			/// </summary>
			public FPVector2[] Points;
			/// <summary>
			/// Fraction of the frame's planned travel at which the matching point is reached, from
			/// 0 to 1 and strictly increasing.
			/// </summary>
			public FP[] Timings;
		}
		
		/// <summary>
		/// Kept and grown across frames, never shrunk, so the point arrays are not allocated each
		/// frame; only the first moved entries are valid in a frame.
		/// </summary>
		private FramePath[] _paths = new FramePath[0];
		
		public override unsafe void Update(Frame f) {
			var modifier = GameSettings.Instance.Modifier;
			var general = GameSettings.Instance.GeneralBulletSettings;
			var bullets = f.GetAllBullets();
			// Counts bullets that survived MoveBullet and is the index of the next free path slot.
			var moved = 0;
			
			while (bullets.Next()) {
				var bullet = bullets.Current;
				
				// A bullet that flew too long is gone without effects, as a missed shot.
				if (bullet->LocalTime.Time > general.MaxLifeTime) {
					AchievementSystem.SetMissedShotIfShooterIsPlayer(f, bullet->BulletComponent.ShooterID);
					f.DestroyBullet(bullet);
					continue;
				}
				
				// Growth on demand: 0 -> 8 -> 24 -> 56 slots (moved * 2 + 8), each new slot
				// getting its arrays once.
				if (moved == _paths.Length) {
					Array.Resize(ref _paths, moved * 2 + 8);
					
					for (var i = moved; i < _paths.Length; i++) {
						_paths[i].Points = new FPVector2[Constants.MAX_MOVEMENT_ITERATIONS + 1];
						_paths[i].Timings = new FP[Constants.MAX_MOVEMENT_ITERATIONS + 1];
					}
				}
				
				// The slot is filled before moving; if the bullet dies in MoveBullet, moved stays
				// and the next bullet overwrites this slot.
				_paths[moved].Bullet = (IntPtr) bullet;
				
				if (MoveBullet(f, bullet, ref _paths[moved], modifier, general))
					moved++;
			}
			
			// Runs after all bullets have moved, so each recorded path spans the whole frame.
			CollideBullets(f, moved, modifier);
		}
		
		/// <summary>
		/// Moves the bullet's head along its velocity, bouncing off or dying on walls as the wall
		/// type and the modifier say, and killing the first player or enemy it may kill. Returns
		/// false when the bullet is gone.
		/// </summary>
		private static unsafe bool MoveBullet(Frame f, Bullet* bullet, ref FramePath path, ModifierSetting modifier, GeneralBulletSettings general) {
			var component = &bullet->BulletComponent;
			// Both lists take the component's count fields by pointer, so changes to Count are
			// stored in the component.
			var positions = new InlineArrayListFPVector2(component->Positions(0), Constants.MAX_TRAIL_POSITIONS, &component->PositionCount);
			var segments = new InlineArrayListInt(component->SegmentIndicies(0), Constants.MAX_TRAILSEGMENT_INDICIES, &component->SegmentIndexCount);
			// One raycast finds level geometry, players and enemies together; the loop below sorts
			// the hits into the three kinds.
			var mask = GameSettings.Instance.LevelMask | GameSettings.Instance.PlayerMask | GameSettings.Instance.EnemyMask;
			
			// A fresh bullet has no trail yet; its transform becomes the head.
			if (positions.Count == 0) positions.Add(bullet->Transform2D.Position);
			// The head moves on; the point it leaves stays as the end of the trail.
			if (positions.Count == 1) AddTrailPoint(positions, segments, positions[0]);
			
			var position = positions[0];
			var direction = component->Velocity.Normalized;
			var speed = component->Velocity.Magnitude;
			// This frame's travel, for example speed 20, multiplier 1, DeltaTime 1/60 and
			// LocalTime.Scale 0.5 give 20 * 1/60 * 0.5 = 1/6 units; slow motion shortens the step,
			// not the stored speed.
			var distance = speed * BulletSpeedMultiplier(f.Global->Time.Time) * f.Global->Time.DeltaTime * bullet->LocalTime.Scale;
			var travelled = FP._0;
			
			// The path starts at the head with timing 0.
			path.Count = 1;
			path.Points[0] = position;
			path.Timings[0] = 0;
			
			// Each iteration casts the remaining distance, moves to the nearest stop and either
			// ends the bullet or bounces. MAX_MOVEMENT_ITERATIONS caps the bounces per frame; at
			// the cap the bullet stays at its last bounce point.
			for (var iteration = 0; iteration < Constants.MAX_MOVEMENT_ITERATIONS && travelled < distance; iteration++) {
				var rest = distance - travelled;
				var wall = default(DynamicHit);
				var wallDistance = FP.MaxValue;
				Player* player = null;
				var playerPoint = FPVector2.Zero;
				var playerDistance = FP.MaxValue;
				Entity* enemy;
				FPVector2 enemyPoint;
				
				using (var hits = f.Raycast(position, direction, rest, mask)) {
					for (var i = 0; i < hits.Count; i++) {
						var hit = hits[i];
						// Squared distances are compared throughout; the square root is taken only
						// for the chosen stop.
						var hitDistance = (hit.Point - position).SqrMagnitude;
						
						if (PhysicsUtil.IsPlayer(hit)) {
							var target = GetHitPlayer(f, hit);
							
							// Only a living player the kill rules allow can stop the bullet; a
							// player in any other death state is passed through.
							if (hitDistance < playerDistance && 
							    target->PlayerDeath.State == DeathState.Alive &&
							    DeathSystem.AllowKill(f, modifier.AllowBulletSuecide, modifier.AllowBulletTeamKill, component->ShooterID == target->EntityRef, bullet->TeamID.ID == target->TeamID.ID)) {
								player = target;
								playerPoint = hit.Point;
								playerDistance = hitDistance;
							}
						} else if (Entity.GetEnemy((Entity*) hit.Entity) == null && hitDistance < wallDistance && StopsBullet(hit, modifier)) {
							wall = hit;
							wallDistance = hitDistance;
						}
					}
					
					// Picks from the same hits the nearest enemy that is not invincible and is
					// allowed by the kill rules.
					DeathSystem.FindClosestEnemyToKill(f, hits, position, modifier.AllowBulletSuecide, modifier.AllowBulletTeamKill, component->ShooterID, bullet->TeamID.ID, out enemy, out enemyPoint);
				}
				
				var enemyDistance = enemy != null ? (enemyPoint - position).SqrMagnitude : FP.MaxValue;
				// The nearest of the three candidates; FP.MaxValue means nothing in range.
				var stop = FPMath.Min(wallDistance, FPMath.Min(playerDistance, enemyDistance));
				
				// Nothing hit: the bullet flies the whole rest and the path ends at timing 1.
				if (stop == FP.MaxValue) {
					position += direction * rest;
					AddPathPoint(ref path, position, FP._1);
					break;
				}
				
				// Timing of the stop, e.g. with distance 2, travelled 1 and a stop 0.5 away gives
				// 1.5 / 2 = 0.75.
				travelled += FPMath.Sqrt(stop);
				AddPathPoint(ref path, position + direction * FPMath.Sqrt(stop), travelled / distance);
				
				// On equal distances the player is taken first, then the enemy, then the wall.
				if (player != null && playerDistance == stop) {
					DeathSystem.KillPlayer(f, player, component->ShooterID, FPMathUtil.RadAngleFromDirection(direction), playerPoint, f.Global->Time.Time);
					f.DestroyBullet(bullet);
					return false;
				}
				
				if (enemy != null && enemyDistance == stop) {
					EnemySystem.HitEnemy(f, enemy, component->ShooterID);
					f.DestroyBullet(bullet);
					return false;
				}
				
				// Only a wall can be the stop here, so wall holds a real hit.
				position = wall.Point;
				
				// A bullet that may not bounce here, or has used all WallBounceLeft, dies at the
				// wall with impact effects and counts as a missed shot.
				if (!BouncesOff(wall, modifier) || component->WallBounceLeft <= 0) {
					EffectSystem.CreateBulletImpactEffects(f, wall.Point, wall.Normal);
					AchievementSystem.SetMissedShotIfShooterIsPlayer(f, component->ShooterID);
					f.DestroyBullet(bullet);
					return false;
				}
				
				component->WallBounceLeft--;
				// Clamped at 0 so a negative change per bounce never reverses the bullet.
				speed = FPMath.Max(0, speed + modifier.BulletSpeedChangeOnWallBounce);
				direction = FPMathUtil.Reflect(direction, wall.Normal);
				EffectSystem.CreateBulletReflectEffects(f, wall.Point);
				
				// The head is moved to the bounce point and AddTrailPoint pushes a copy in front,
				// so the bounce point stays behind as a trail corner.
				positions[0] = position;
				AddTrailPoint(positions, segments, position);
				// Leaves the wall's surface so the next cast does not find it again at once.
				position += wall.Normal * FP.EN3;
			}
			
			// The head takes the final position, then MovePositions cuts the trail to TrailLength.
			positions[0] = position;
			MovePositions(positions, segments, general.TrailLength);
			
			// The stored velocity keeps its speed changes but not the frame's time scale.
			component->Velocity = direction * speed;
			bullet->Transform2D.Position = position;
			bullet->Transform2D.Rotation = FPMathUtil.RadAngleFromDirection(direction);
			
			// The full planned distance counts towards the next ripple.
			CreateRipple(f, bullet, distance, general);
			
			return true;
		}
		
		/// <summary>
		/// Pass walls never stop a bullet; with Ignore only a FinalWall does.
		/// </summary>
		private static bool StopsBullet(DynamicHit hit, ModifierSetting modifier) {
			var type = PhysicsUtil.GetWallType(hit);
			
			if (PhysicsUtil.IsPassing(type)) return false;
			
			// Any collision type other than Ignore stops the bullet at every non-passing wall.
			return modifier.BulletWallCollisionType != CollisionType.Ignore || (type & WallType.FinalWall) != 0;
		}
		
		/// <summary>
		/// Only Bounce, and BounceOrDestroy on bounce walls, reflect; every other type ends the
		/// bullet at the wall.
		/// </summary>
		private static bool BouncesOff(DynamicHit hit, ModifierSetting modifier) {
			switch (modifier.BulletWallCollisionType) {
				case CollisionType.Bounce: return true;
				case CollisionType.BounceOrDestroy: return PhysicsUtil.IsBounce(hit);
				default: return false;
			}
		}
		
		/// <summary>
		/// A hit on a hitbox part is mapped to its owning player; any other hit entity is taken as
		/// the player itself.
		/// </summary>
		private static unsafe Player* GetHitPlayer(Frame f, DynamicHit hit) {
			var entity = (Entity*) hit.Entity;
			
			if (entity->Type == EntityTypes.PlayerHitboxPart)
				return f.GetPlayer(((PlayerHitboxPart*) entity)->Fields.Player);
			
			return (Player*) entity;
		}
		
		/// <summary>
		/// Keeps Timings strictly increasing; e.g. a bullet starting on a wall stops at travelled
		/// 0, timing 0, which replaces the start point.
		/// </summary>
		private static void AddPathPoint(ref FramePath path, FPVector2 point, FP timing) {
			// A point at the same time as the last one replaces it, so no time window is empty.
			if (timing <= path.Timings[path.Count - 1]) path.Count--;
			
			path.Points[path.Count] = point;
			path.Timings[path.Count] = timing;
			path.Count++;
		}
		
		/// <summary>
		/// Puts a new head in front of the trail; segment starts after it move back by one. A full
		/// trail loses its oldest point.
		/// </summary>
		private static void AddTrailPoint(InlineArrayListFPVector2 positions, InlineArrayListInt segments, FPVector2 point) {
			// A full trail drops its last, oldest point before the insert, so Count never exceeds
			// Length.
			if (positions.Count == positions.Length) positions.Count--;
			
			positions.Insert(0, point);
			
			// Index 0 is not shifted; every later segment start moves one place back along with
			// its point.
			for (var i = 1; i < segments.Count; i++)
				segments[i]++;
		}
		
		/// <summary>
		/// Every RippleDistance a bullet flies inside an active slow motion circle it leaves a
		/// ripple there.
		/// </summary>
		private static unsafe void CreateRipple(Frame f, Bullet* bullet, FP distance, GeneralBulletSettings general) {
			var component = &bullet->BulletComponent;
			// Travel accumulates across frames until it reaches general.RippleDistance.
			component->RippleDistance += distance;
			
			if (component->RippleDistance < general.RippleDistance) return;
			
			using (var circles = f.GetAllSlowmotionCircles()) {
				for (var i = 0; i < circles.Count; i++) {
					var circle = circles[i].SlowmotionCircle;
					var center = Entity.GetTransform2DPositionOrDefault(circles[i].Entity);
					
					// A circle counts only while active and with the bullet's centre within
					// RadiusSqr of its centre.
					if (!circle->IsActive || (bullet->Transform2D.Position - center).SqrMagnitude > circle->RadiusSqr) continue;
					
					var ripple = f.CreateBulletRipple();
					ripple->Fields.SpawnTime = f.Global->Time.Time;
					// Lives as long as the RippleSizeOverTime curve's XScale; BulletRippleSystem
					// removes it at this time.
					ripple->Fields.DestructionTime = f.Global->Time.Time + general.RippleSizeOverTime.XScale;
					ripple->Fields.StartPosition = bullet->Transform2D.Position;
					ripple->Fields.MovementDirection = bullet->Transform2D.Rotation;
					ripple->Fields.SlowmotionCircle = circles[i].Entity->EntityRef;
					// One ripple per threshold, in the first matching circle; outside every circle
					// the distance keeps growing, so a ripple appears as soon as the bullet enters
					// one.
					component->RippleDistance = 0;
					return;
				}
			}
		}
		
		/// <summary>
		/// Bullets whose frame paths cross bounce off each other or are destroyed, as the modifier
		/// says; BounceOrDestroy destroys a bullet with no bounce left.
		/// </summary>
		private unsafe void CollideBullets(Frame f, int count, ModifierSetting modifier) {
			// Ignore skips the whole pairwise test.
			if (modifier.BulletBulletCollisionType == CollisionType.Ignore) return;
			
			// Each unordered pair is tested once, so the cost grows with the square of the moved
			// bullets.
			for (var i = 0; i < count; i++) {
				for (var j = i + 1; j < count; j++) {
					var bullet1 = (Bullet*) _paths[i].Bullet;
					var bullet2 = (Bullet*) _paths[j].Bullet;
					
					// A path emptied by an earlier collision this frame is left out, since its
					// bullet was already bounced or destroyed.
					if (_paths[i].Count == 0 || _paths[j].Count == 0) continue;
					if (modifier.IgnoreBulletTeamCollision && bullet1->TeamID.ID == bullet2->TeamID.ID) continue;
					
					// Sweeps both bullets' circles along their timed paths; the result gives each
					// bullet's contact position and direction.
					var result = PhysicsUtil.CircleMultiSwipeIntersection(
						_paths[i].Points, _paths[i].Timings, _paths[i].Count, bullet1->BulletComponent.Settings.ColliderRadius,
						_paths[j].Points, _paths[j].Timings, _paths[j].Count, bullet2->BulletComponent.Settings.ColliderRadius);
					
					if (!result.Collided) continue;
					
					// The second call swaps the arguments, so each bullet reflects from its own
					// side of the contact.
					var destroyed1 = HitBullet(f, bullet1, result.Position1, CalculateBulletReflection(result.Position1, result.Position2, result.Direction1, result.Direction2), modifier);
					var destroyed2 = HitBullet(f, bullet2, result.Position2, CalculateBulletReflection(result.Position2, result.Position1, result.Direction2, result.Direction1), modifier);
					var sounds = GameSettings.Instance.AudioSettings;
					
					// Sound by outcome: both destroyed, one destroyed, or both bounced, played at
					// the first bullet's contact point.
					EffectSystem.CreateSoundEffect(f, destroyed1 && destroyed2 ? sounds.BulletvBulletDestroy : destroyed1 || destroyed2 ? sounds.BulletvBulletDestroyAndReflect : sounds.BulletvBulletReflect, result.Position1);
					
					// A bullet takes part in one bullet collision per frame.
					_paths[i].Count = _paths[j].Count = 0;
				}
			}
		}
		
		private static unsafe bool HitBullet(Frame f, Bullet* bullet, FPVector2 position, FPVector2 direction, ModifierSetting modifier) {
			var component = &bullet->BulletComponent;
			
			// Destroy always kills; BounceOrDestroy kills only with no WallBounceLeft, so wall and
			// bullet bounces share one budget.
			if (modifier.BulletBulletCollisionType == CollisionType.Destroy || 
			    modifier.BulletBulletCollisionType == CollisionType.BounceOrDestroy && component->WallBounceLeft <= 0) {
				EffectSystem.CreateParticleEffect(f, GameSettings.Instance.ParticleSettings.BulletDestroy, position);
				AchievementSystem.SetMissedShotIfShooterIsPlayer(f, component->ShooterID);
				f.DestroyBullet(bullet);
				return true;
			}
			
			// A BounceOrDestroy bounce spends one of WallBounceLeft; a plain Bounce costs nothing.
			if (modifier.BulletBulletCollisionType == CollisionType.BounceOrDestroy) component->WallBounceLeft--;
			
			var positions = new InlineArrayListFPVector2(component->Positions(0), Constants.MAX_TRAIL_POSITIONS, &component->PositionCount);
			// As at a wall, the contact point becomes both the head and a trail corner.
			positions[0] = position;
			AddTrailPoint(positions, new InlineArrayListInt(component->SegmentIndicies(0), Constants.MAX_TRAILSEGMENT_INDICIES, &component->SegmentIndexCount), position);
			
			// The speed changes by BulletSpeedChangeOnBulletBounce, clamped at 0, along the new
			// direction.
			component->Velocity = direction.Normalized * FPMath.Max(0, component->Velocity.Magnitude + modifier.BulletSpeedChangeOnBulletBounce);
			bullet->Transform2D.Position = position;
			bullet->Transform2D.Rotation = FPMathUtil.RadAngleFromDirection(direction);
			return false;
		}
		
		/// <summary>
		/// Cuts the trail so that its length, not counting the gaps before segment starts, is at
		/// most maxLength, pulling the last kept point in to end exactly at the limit.
		/// </summary>
		public static void MovePositions(
			InlineArrayListFPVector2 positions, 
			InlineArrayListInt segmentIndicies, 
			FP maxLength) {
			
			FP length = 0;
			int count = positions.Count;
			// Starts at the second recorded segment start, or at index 0 when only one (or none) exists.
			int segmentIndex = Math.Max(0, Math.Min(segmentIndicies.Count - 1, 1));
			
			for (var i = 0; i < positions.Count - 1; i++) {
				// When point i+1 starts a new segment, the gap from i to i+1 is not counted as
				// trail length.
				if (segmentIndicies.Count > 0 && segmentIndicies[segmentIndex] == i + 1) {
					//we might need to update our target segment index that stores the relevant segment indicies.
					if (segmentIndex < segmentIndicies.Count - 1) segmentIndex++;
					continue;
				}
				
				var distance = (positions[i] - positions[i + 1]).Magnitude;
				
				length += distance;
				
				if (length <= maxLength) continue;
				
				//Found index that is too long
				count = i + 2;
				break;
			}
			
			positions.Count = count;
			
			//clean up
			if (length > maxLength) {
				//Cut short last segments
				var difference = positions[count - 1] - positions[count - 2];
				var distance = difference.Magnitude;
				// What is left of the last span after removing the overshoot: in the example 2 -
				// (5 - 4) = 1, so the last point moves from 5 to 4.
				var newDistance = distance - (length - maxLength);
				//move last position accordingly
				positions[count - 1] = positions[count - 2] + difference.Normalized * newDistance;
			}
		}
		
		/// <summary>
		/// Builds two candidates from the contact normal c1 - c2: v1's tangential part plus v2's
		/// normal part, and v1 mirrored about the normal. The longer vector wins. For a head-on hit
		/// along x, both give (1, 0), straight back.
		/// </summary>
		public static FPVector2 CalculateBulletReflection(FPVector2 c1, FPVector2 c2, FPVector2 v1, FPVector2 v2) {
			var normal = (c1 - c2).Normalized;
			var bitangent = new FPVector2(normal.Y, -normal.X);
			var b = FPVector2.Dot(bitangent, v1.Normalized);
			var a = FPVector2.Dot(normal, v2.Normalized);
			var reflect = bitangent * b + normal * a;
			var reflect2 = v1.Normalized - 2 * normal * FPVector2.Dot(normal, v1.Normalized);
			return reflect2.SqrMagnitude > reflect.SqrMagnitude ? reflect2 : reflect;
		}
		
		/// <summary>
		/// Returns 1 for any time, so it leaves MoveBullet's distance unchanged.
		/// </summary>
		public static FP BulletSpeedMultiplier(FP time) {
			return 1;
		}
		
		/// <summary>
		/// Tests only each bullet's head circle against the triangle moved by offset; returns the
		/// first bullet found, or null.
		/// </summary>
		public static unsafe Bullet* BulletTriangleIntersection(Frame f, FPVector2[] verticies, FPVector2 offset) {
			var bullets = f.GetAllBullets();
			
			while (bullets.Next()) {
				var bullet = bullets.Current->BulletComponent;
				var last = *bullet.Positions(0);
				
				if (PhysicsUtil.CircleInsideTriangle(verticies[0] + offset, verticies[1] + offset, verticies[2] + offset, last, bullet.Settings.ColliderRadius))
					return bullets.Current;
			}
			
			return null;
		}
		
		/// <summary>
		/// Ray-tests each span of each bullet's trail, from the head back, against the shape moved
		/// by offset; a bullet with a single trail point is never found.
		/// </summary>
		public static unsafe Bullet* BulletPolygonIntersection(Frame f, FPVector2[] verticies, FPVector2 offset) {
			var bullets = f.GetAllBullets();
			
			while (bullets.Next()) {
				var bullet = bullets.Current->BulletComponent;
				var last = *bullet.Positions(0);
				
				for (var positionIndex = 1; positionIndex < bullet.PositionCount; positionIndex++) {
					var position = *bullet.Positions(positionIndex);
					var direction = position - last;
					var intersect = PhysicsUtil.RayTriangleIntersection(last, direction, verticies, offset);
					
					if (intersect) return bullets.Current;
					
					last = position;
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// First bullet whose head lies strictly within radius of center, skipping bullets of
		/// excludedTeamID.
		/// </summary>
		public static unsafe Bullet* BulletPositionCircleIntersection(Frame f, FPVector2 center, FP radius, int excludedTeamID) {
			var bullets = f.GetAllBullets();
			
			while (bullets.Next()) {
				var bullet = bullets.Current->BulletComponent;
				
				if (bullets.Current->TeamID.ID == excludedTeamID)
					continue;
					
				var last = *bullet.Positions(0);
				
				var distance = (center - last).Magnitude;
				
				if (distance < radius)
					return bullets.Current;
			}
			
			return null;
		}
		
		/// <summary>
		/// First bullet whose circle overlaps the given collider at transform, skipping bullets of
		/// excludedTeamID.
		/// </summary>
		public static unsafe Bullet* BulletPositionCollider2DIntersection(Frame f, Transform2D transform, Collider2D collider, int excludedTeamID) {
			var bullets = f.GetAllBullets();
			
			while (bullets.Next()) {
				var bullet = bullets.Current;
				
				if (bullet->TeamID.ID == excludedTeamID) continue;
				
				var bulletCollider = Collider2D.CreateCircle(bullet->BulletComponent.Settings.ColliderRadius);
				
				if (PhysicsUtil.ColliderOverlap(bullet->Transform2D, bulletCollider, transform, collider))
					return bullet;
			}
			
			return null;
		}
	}
}
