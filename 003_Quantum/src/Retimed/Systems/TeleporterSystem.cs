using Photon.Deterministic;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems {
	/// <summary>
	/// A teleporter joins two portals of the level. A teleportable entity that enters one portal's
	/// collider comes out of the other at the same place relative to it, and must leave the portals
	/// before it can be teleported again.
	/// </summary>
	public class TeleporterSystem : SystemBase {
		public override unsafe void OnInit(Frame f) {
			// The level lists its portals in pairs, one teleporter for each pair.
			var portals = ((LevelData) f.Map.UserAsset.Instance).Portals;
			
			for (int i = 0; i + 1 < portals.Length; i += 2) {
				var teleporter = f.CreateTeleporter();
				
				*teleporter->Fields.Portals(0) = portals[i];
				*teleporter->Fields.Portals(1) = portals[i + 1];
			}
		}
		
		public override unsafe void Update(Frame f) {
			using (var teleportables = f.GetAllTeleportables()) {
				for (int i = 0; i < teleportables.Count; i++) {
					var entity = teleportables[i].Entity;
					var teleportable = teleportables[i].Teleportable;
					var transform = Entity.GetTransform2D(entity);
					var inPortal = false;
					var teleporters = f.GetAllTeleporters();
					
					while (!inPortal && teleporters.Next()) {
						var teleporter = teleporters.Current;
						
						for (int portalIndex = 0; portalIndex < teleporter->Fields.PortalsSize && !inPortal; portalIndex++) {
							var portal = teleporter->Fields.Portals(portalIndex);
							
							if (!(portal->Collider + portal->Transform.Position).Contains(transform->Position)) continue;
							
							inPortal = true;
							
							if (teleportable->InPortal) continue;
							
							transform->Position = TeleportPoint(teleporter, portalIndex, transform->Position);
							
							// The velocity turns as the other portal is turned. A bullet's trail would
							// reach across the level; it starts anew from here.
							var from = portal->Transform;
							var to = teleporter->Fields.Portals(1 - portalIndex)->Transform;
							
							if (entity->Type == EntityTypes.Bullet) {
								var bullet = &((Bullet*) entity)->BulletComponent;
								bullet->PositionCount = 0;
								bullet->Velocity = to.TransformDirection(from.InverseTransformDirection(bullet->Velocity));
							} else if (entity->Type == EntityTypes.Player) {
								var movement = &((Player*) entity)->PlayerMovement;
								movement->Velocity = to.TransformDirection(from.InverseTransformDirection(movement->Velocity));
							}
						}
					}
					
					teleportable->InPortal = inPortal;
				}
			}
		}
		
		/// <summary>
		/// The portal whose outer camera target contains the point, or -1 when none does.
		/// </summary>
		public static unsafe int GetOuterCameraTargetOverlapPointIndex(Teleporter* teleporter, FPVector2 point) {
			for (int i = 0; i < teleporter->Fields.PortalsSize; i++) {
				var portal = teleporter->Fields.Portals(i);
				
				if ((portal->OuterCameraTarget + portal->Transform.Position).Contains(point)) return i;
			}
			
			return -1;
		}
		
		/// <summary>
		/// Where a point near one portal comes out of the other: the same place relative to the
		/// other portal's position and rotation.
		/// </summary>
		public static unsafe FPVector2 TeleportPoint(Teleporter* teleporter, int portalIndex, FPVector2 point) {
			var from = teleporter->Fields.Portals(portalIndex)->Transform;
			var to = teleporter->Fields.Portals(1 - portalIndex)->Transform;
			
			return to.TransformPoint(from.InverseTransformPoint(point));
		}
	}
}
