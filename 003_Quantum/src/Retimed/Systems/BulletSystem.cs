using System;
using System.Linq;
using Photon.Deterministic;
using Quantum.Collections;
using Quantum.Core;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems {
	public class BulletSystem : SystemBase {
		/// <summary>
		/// Trims the polyline in place so its summed length is at most maxLength, shortening the
		/// last kept segment to land exactly on the limit.
		/// </summary>
		public static void MovePositions(
			InlineArrayListFPVector2 positions, 
			InlineArrayListInt segmentIndicies, 
			FP maxLength) {
			
			FP length = 0;
			int count = positions.Count;
			// Starts at the second recorded segment start, or at index 0 when only one exists.
			int segmentIndex = Math.Min(segmentIndicies.Count - 1, 1);
			
			for (var i = 0; i < positions.Count - 1; i++) {
				// A position that begins a new segment is not joined to the one before it, so the
				// gap between them adds no length.
				if (segmentIndicies[segmentIndex] == i + 1) {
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
				var newDistance = distance - (length - maxLength);
				//move last position accordingly
				positions[count - 1] = positions[count - 2] + difference.Normalized * newDistance;
			}
		}
		
		/// <summary>
		/// Of the two candidate directions, the longer one is returned, so a direction that cancels
		/// to near zero is never chosen over the other.
		/// </summary>
		public static FPVector2 CalculateBulletReflection(FPVector2 c1, FPVector2 c2, FPVector2 v1, FPVector2 v2) {
			var normal = (c1 - c2).Normalized;
			var bitangent = new FPVector2(normal.Y, -normal.X);
			var b = FPVector2.Dot(bitangent, v1.Normalized);
			var a = FPVector2.Dot(normal, v2.Normalized);
			var reflect = bitangent * b + normal * a;
			// Standard mirror reflection of v1 about the contact normal, i.e. v - 2n(n·v).
			var reflect2 = v1.Normalized - 2 * normal * FPVector2.Dot(normal, v1.Normalized);
			return reflect2.SqrMagnitude > reflect.SqrMagnitude ? reflect2 : reflect;
		}
		
		public static FP BulletSpeedMultiplier(FP time) {
			return 1;
		}
		
		public static unsafe Bullet* BulletTriangleIntersection(Frame f, FPVector2[] verticies, FPVector2 offset) {
			var bullets = f.GetAllBullets();
			
			while (bullets.Next()) {
				var bullet = bullets.Current->BulletComponent;
				// Only the first stored position is tested, so the bullet's trail is ignored here.
				var last = *bullet.Positions(0);
				
				if (PhysicsUtil.CircleInsideTriangle(verticies[0] + offset, verticies[1] + offset, verticies[2] + offset, last, bullet.Settings.ColliderRadius))
					return bullets.Current;
			}
			
			return null;
		}
		
		public static unsafe Bullet* BulletPolygonIntersection(Frame f, FPVector2[] verticies, FPVector2 offset) {
			var bullets = f.GetAllBullets();
			
			while (bullets.Next()) {
				var bullet = bullets.Current->BulletComponent;
				var last = *bullet.Positions(0);
				
				// Casts a ray along each consecutive pair of trail points; the first bullet with
				// any crossing segment is returned.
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
		/// Returns the first matching bullet in iteration order, not the closest; bullets of
		/// excludedTeamID are skipped.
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
