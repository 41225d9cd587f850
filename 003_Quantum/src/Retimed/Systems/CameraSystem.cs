using Photon.Deterministic;
using Quantum.Collections;
using Quantum.Core;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems {
	public class CameraSystem : SystemBase {
		public override unsafe void OnInit(Frame f) {
			// The camera starts where the level places it, easing with the default smoothness.
			var movement = &f.Global->CameraMovement;
			movement->DefaultPosition.CameraPosition = ((LevelData) f.Map.UserAsset.Instance).DefaultPosition;
			movement->Reset();
			movement->Smoothness.Vector = FPVector3.One * GameSettings.Instance.DefaultCameraSetting.Smoothness;
		}
		
		/// <summary>
		/// Follows the camera targets every frame (only the first one when FollowFirstPlayer is set);
		/// a stationary camera stays where the level placed it. Slow motion does not slow the camera.
		/// </summary>
		public override unsafe void Update(Frame f) {
			var settings = f.RuntimeConfig.RoundSettings;
			
			if (settings.StationaryCam) return;
			
			UpdateCameraPositionAndVelocity(f, &f.Global->CameraMovement, settings.FollowFirstPlayer, f.DeltaTime);
		}
		
		public static unsafe void UpdateCameraPositionAndVelocity(
			Frame f, 
			CameraMovement* movement,
			bool targetOnlyFirstCameraTarget,
			FP deltaTime) {
			// A zero step is skipped because SmoothDamp divides by the delta time.
			if (deltaTime == 0) return;
			
			var settings = GameSettings.Instance.DefaultCameraSetting;
			var layerMask = GameSettings.Instance.LevelMask;
			
			//We first get the max bounds
			var maxBounds = settings.MaxBounds;
			
			DebugUtil.DrawBounds(maxBounds, ColorRGBA.Red);
			
			//We then get all the camera targets and figure out the bounds they would like
			using (var cameraTargets = f.GetAllCameraTargets()) {
				// In single-target mode at most one target is used, and none when the list is
				// empty.
				var usedTargetCount = targetOnlyFirstCameraTarget ? System.Math.Min(1, cameraTargets.Count) : cameraTargets.Count;
				
				FPBounds2D allTargetBounds = new FPBounds2D();
				FPBounds2D tightTargetBounds = new FPBounds2D();
				
				for (int index = 0; index < usedTargetCount; index++) {
					var target = cameraTargets[index].CameraTarget;
					var velocity = target->Velocity;
					var position = Entity.GetTransform2DPositionOrDefault(cameraTargets[index].Entity);
					
					//Check if we hit a wall in the direction of our velocity. This happens mostly only with the player and not with usual entities
					//It is relevant in order to decide the targeting direction of our camera. We want to push the camera to the other side of the level
					//to give players the most information about what is up ahead
					if (!velocity.IsZero()) {
						// The look-ahead is shortened to the wall hit so the camera is not pushed
						// past level geometry.
						if (f.FirstRaycastHit(position, velocity, velocity.Magnitude, out var hit, layerMask)) {
							velocity = hit.Point - position;
							Draw.Ray(position, velocity, ColorRGBA.Gray);
						}
					}
					
					//calculate the FPBounds2D our target wants with the velocity
					var targetBounds = settings.PlayerBounds + (position + 
					                                            velocity * // add velocity to the center of the bounds
					                                            settings.VelocityModifier);
					
					//Calculate the FPBounds2D our target wants without the velocity
					var tightTargetBound = settings.TightPlayerBounds + position;
					
					DebugUtil.DrawBounds(targetBounds, ColorRGBA.Blue);
					
					// The first target seeds both bounds; default-constructed bounds would
					// otherwise be merged in and wrongly include their starting extents.
					if (index == 0) {
						allTargetBounds = targetBounds;
						tightTargetBounds = tightTargetBound;
					} else {
						//keep all bounds so our camera can cover all of them
						allTargetBounds.Encapsulate(targetBounds);
						tightTargetBounds.Encapsulate(tightTargetBound);
					}
					
					//Check if the target is inside of a teleporters portal and in this case calculate the bounds that the target would want
					//if it would be on the other side of the teleporter
					var teleporters = f.GetAllTeleporters();
					
					while (teleporters.Next()) {
						var teleporter = teleporters.Current;
						//Check if the entity is close to any portal
						var portalIndex = TeleporterSystem.GetOuterCameraTargetOverlapPointIndex(teleporter, position);
						
						if (portalIndex < 0) continue;
						
						//Calculate where the target would be if the teleport happened
						var portal = teleporter->Fields.Portals(portalIndex);
						var teleportedPosition = TeleporterSystem.TeleportPoint(teleporter, portalIndex, position);
						
						
						//Important here: we only calculate the other side if the entity is really close to the teleporter
						//this means that we only calculate it between the dark purple and the light purple bounds
						var origin = portal->Transform.Position;
						var innerBounds = portal->InnerCameraTarget;
						innerBounds.Center += origin;
						var outerBounds = portal->OuterCameraTarget;
						outerBounds.Center += origin;
						
						// t measures how far the position lies between the inner and outer portal
						// bounds, and is clamped to 0..1 on the next step.
						var t = FPBounds2D.InverseLerpPoint(innerBounds, outerBounds, position);
						
						//clamp it just to be sure we don't apply any weird value
						t = FPMath.Clamp01(t);
						
						//When we're right in between, both bounds are applied fully and when we're right at the outer boundaries, only the usual player bounds are applied
						//Of course, since it's a lerp, the values between are also applied accordingly
						var playerPosition = FPVector2.Lerp(position, teleportedPosition, t);
						
						// Only the wide bounds get the other-side region; the tight bounds that
						// drive smoothness are left unchanged.
						var otherSideTargetBounds = settings.PlayerBounds + playerPosition;
						
						DebugUtil.DrawBounds(otherSideTargetBounds, ColorRGBA.Green);

						allTargetBounds.Encapsulate(otherSideTargetBounds);
					}
				}
				
				FPBounds2D minBounds;
				
				// keep in level bounds
				allTargetBounds.Clamp(maxBounds);
				tightTargetBounds.Clamp(maxBounds);
				
				//make sure the min bounds are valid too
				//limit the min bounds so it doesn't overflow the max bounds
				minBounds = new FPBounds2D(allTargetBounds.Center, settings.MinBoundSize);
				// Keeps the minimum-size box inside the level instead of cutting it, so it stays
				// at its full size.
				minBounds.MoveIntoBound(maxBounds);
				allTargetBounds.Encapsulate(minBounds);
				DebugUtil.DrawBounds(minBounds, ColorRGBA.Red);
				DebugUtil.DrawBounds(allTargetBounds, ColorRGBA.White);
				
				//calculate the target orthographic size
				var targetBoundsWidth = allTargetBounds.Extents.X * 2;
				var targetBoundsHeight = allTargetBounds.Extents.Y * 2;
				
				//the 16:9 value is the only valid value for the size of the bounds the camera view has.
				//since we can have 16:9 and 16:8.5 we check which one is bigger
				//since depending on which one is bigger, we need to make sure the entire screen is used afterward, we check here
				var baseAspectRatio = 16 / FP._9;
				
				var mapRatioWidth = targetBoundsWidth / baseAspectRatio;
				var minimial = FPMath.Max(mapRatioWidth, targetBoundsHeight) / 2;
				
				FPBounds2D cameraBounds = new FPBounds2D(allTargetBounds.Center, new FPVector2(baseAspectRatio * minimial, minimial) * 2);
				// Moving into the level after the size is fixed keeps the 16:9 shape; the shifted
				// centre becomes the target.
				cameraBounds.MoveIntoBound(maxBounds);
				
				FPVector2 newCenter = cameraBounds.Center;

				DebugUtil.DrawBounds(cameraBounds, ColorRGBA.Yellow);
				
				// The current view is rebuilt from the stored position and half-height using the
				// same 16:9 ratio.
				FPBounds2D currentCameraView = new FPBounds2D(movement->CurrentPosition.CameraPosition.Position, new FPVector2(movement->CurrentPosition.CameraPosition.OrthographicSize * baseAspectRatio, movement->CurrentPosition.CameraPosition.OrthographicSize) * 2);
				DebugUtil.DrawBounds(currentCameraView, ColorRGBA.Cyan);
				
				//We check if the current view with the old orthographic size contains all targets
				//This also contains checks for vertical/horizontal directions. This means that it checks if we need to zoom in/out on one direction
				//like width or height only
				var isEncapsulated = currentCameraView.Encapsulated(tightTargetBounds, out var isVerticallyOutOfBound, out var isHorizontallyOutOfBound);
				
				FPVector3 smoothness = FPVector3.One * settings.Smoothness;
				
				// When the view does not cover the tight bounds, tight smoothness is used on the
				// failing axes: one axis for a single miss, all when both miss.
				if (!isEncapsulated) {
					if (isVerticallyOutOfBound && isHorizontallyOutOfBound)
						smoothness = FPVector3.One * settings.TightSmoothness;
					else if (isVerticallyOutOfBound)
						smoothness.Y = settings.TightSmoothness;
					else
						smoothness.X = settings.TightSmoothness;
				}
				
				var velocitySmoothness = isEncapsulated ? settings.DecreaseVelocitySmoothness : settings.IncreaseVelocitySmoothness;
				
				movement->Smoothness.Vector = FPMathUtil.SmoothDamp(movement->Smoothness.Vector, smoothness, ref movement->SmoothnessVelocity.Vector, velocitySmoothness, deltaTime);
				
				// Z holds the target orthographic half-height, so one SmoothDamp eases position
				// and zoom together.
				var cameraTransform = new FPVector3(newCenter.X, newCenter.Y, minimial);
				
				movement->CurrentPosition.Vector = FPMathUtil.SmoothDamp(movement->CurrentPosition.Vector, cameraTransform, ref movement->Velocity.Vector, movement->Smoothness.Vector, deltaTime);
			}
		}
	}
}
