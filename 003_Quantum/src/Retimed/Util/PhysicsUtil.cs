/*
 * Static helpers for deterministic fixed-point 2D physics queries on a Quantum Frame, plus
 * standalone geometry tests. The raycasting methods all go through the Frame.Raycast extension,
 * which guards against zero-length casts and caps their length. Its disposable DynamicHits result
 * is wrapped in a using block, and the callers either test whether any hit came back or pick the
 * nearest accepted hit. Level casts classify each hit with GetWallType, which reads wall flags
 * from a dynamic entity or from a static LevelCollider asset, and then filter the hits through
 * ValidLevelCast. FirstCircleCastHit approximates a circle sweep with several parallel rays from
 * the circle's border. The geometry helpers cover boxes, circles, triangles, convex polygons and
 * swept circles. The shared static state is the axes scratch buffer used by BoxOverlap and the
 * mutable DefaultDebugColor.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Photon.Deterministic;
using Quantum.Core;

namespace Quantum.Retimed.Util {
    public static partial class PhysicsUtil {
        /// <summary>
        /// Appends every hit of additional to hits in index order; when additional is empty nothing
        /// changes, and only hits is written to.
        /// </summary>
        public static void Add(this DynamicHits hits, DynamicHits additional) {
            for (int index = 0; index < additional.Count; index++) {
                hits.Add(additional[index]);
            }
        }

        /// <summary>
        /// A dynamic wall (icicle, platform) gives its DynamicWall type; a static collider the
        /// type of its LevelCollider asset. Anything else has no wall behaviour.
        /// </summary>
        public static unsafe WallType GetWallType(DynamicHit hit) {
            // Resolves through the shared helper using the hit's entity pointer and its static
            // collider data.
            return GetWallType(hit.Entity, hit.StaticData);
        }

        /// <summary>
        /// Same resolution for a circle-cast result, whose Entity and StaticData were copied from
        /// the DynamicHit it was built from.
        /// </summary>
        public static unsafe WallType GetWallType(FirstRayCastHit hit) {
            return GetWallType(hit.Entity, hit.StaticData);
        }

        /// <summary>
        /// The entity pointer takes precedence: a non-null entity yields its dynamic wall's type,
        /// or 0 when it has no wall, and any static data is then ignored. With a null entity the
        /// static asset is cast to LevelCollider, and any other asset type gives 0. A result of 0
        /// has no flags set, so it counts as climbable and as neither bouncing nor passing.
        /// </summary>
        static unsafe WallType GetWallType(void* entity, StaticColliderData staticData) {
            if (entity != null) {
                var wall = Entity.GetDynamicWall((Entity*) entity);
                return wall != null ? wall->Type : 0;
            }

            var levelCollider = staticData.Asset as LevelCollider;
            return levelCollider != null ? levelCollider.WallType : 0;
        }

        /// <summary>
        /// An icicle belonging to the given team.
        /// </summary>
        public static unsafe bool IsOwnIcicle(DynamicHit hit, int teamID) {
            // A null entity, which is what a static collider hit has, is never an own icicle; the
            // team check only runs for icicles.
            var entity = (Entity*) hit.Entity;
            return entity != null && entity->Type == EntityTypes.Icicle && Entity.GetTeamIDOrMinusTwo(entity) == teamID;
        }

        /// <summary>
        /// A player or one of its hitbox parts.
        /// </summary>
        public static unsafe bool IsPlayer(DynamicHit hit) {
            // Both the player entity and its hitbox parts count; a hit on a static collider always
            // gives false.
            var entity = (Entity*) hit.Entity;
            return entity != null && (entity->Type == EntityTypes.Player || entity->Type == EntityTypes.PlayerHitboxPart);
        }

        /// <summary>
        /// Returns true when the NonClimable flag is not set, so climbable means the absence of
        /// that flag.
        /// </summary>
        static bool IsClimbable(WallType type) => (type & WallType.NonClimable) == 0;

        /// <summary>
        /// Tests only the Bounce bit, so a type can bounce and pass at the same time if both flags
        /// are set.
        /// </summary>
        public static bool IsBounce(WallType type) => (type & WallType.Bounce) != 0;

        public static bool IsPassing(WallType type) => (type & WallType.Pass) != 0;
        /// <summary>
        /// Pass always passes; piercing also passes any wall without FinalWall. Example: with
        /// isPiercing true, a type with no flags is passed, while FinalWall alone stops the cast; a
        /// type with Pass|FinalWall is still passed because of Pass.
        /// </summary>
        public static bool IsPassing(WallType type, bool isPiercing) {
            bool result = (type & WallType.Pass) != 0;
            // A piercing cast also passes any wall that is not a FinalWall.
            result |= isPiercing && (type & WallType.FinalWall) == 0;
            return result;
        }

        /// <summary>
        /// Resolves the hit's type and applies the same NonClimable test as the WallType overload;
        /// a hit with neither an entity wall nor a LevelCollider resolves to 0 and so is climbable.
        /// </summary>
        public static bool IsClimbable(DynamicHit hit) {
            var type = GetWallType(hit);

            return (type & WallType.NonClimable) == 0;
        }

        /// <summary>
        /// Bounce test on the resolved type; a hit that resolves to 0 never bounces.
        /// </summary>
        public static bool IsBounce(DynamicHit hit) {
            var type = GetWallType(hit);

            return (type & WallType.Bounce) != 0;
        }

        public static bool IsPassing(DynamicHit hit) {
            var type = GetWallType(hit);

            return (type & WallType.Pass) != 0;
        }

        /// <summary>
        /// Same pass-or-pierce rule as the WallType overload, applied to the hit's resolved type.
        /// </summary>
        public static bool IsPassing(DynamicHit hit, bool isPiercing) {
            var type = GetWallType(hit);

            bool result = (type & WallType.Pass) != 0;
            result |= isPiercing && (type & WallType.FinalWall) == 0;
            return result;
        }

        /// <summary>
        /// The FirstRayCastHit overloads mirror the DynamicHit ones, because that struct keeps its
        /// own copy of Entity and StaticData.
        /// </summary>
        public static bool IsClimbable(FirstRayCastHit hit) {
            var type = GetWallType(hit);

            return (type & WallType.NonClimable) == 0;
        }

        public static bool IsBounce(FirstRayCastHit hit) {
            var type = GetWallType(hit);

            return (type & WallType.Bounce) != 0;
        }

        public static bool IsPassing(FirstRayCastHit hit) {
            var type = GetWallType(hit);

            return (type & WallType.Pass) != 0;
        }


        public static bool IsPassing(FirstRayCastHit hit, bool isPiercing) {
            var type = GetWallType(hit);

            bool result = (type & WallType.Pass) != 0;
            result |= isPiercing && (type & WallType.FinalWall) == 0;
            return result;
        }

        /// <summary>
        /// A hit is accepted only if three conditions hold: no climb restriction or the wall lacks
        /// NonClimable; it is not an icicle of the caster's team; and, when excludePassable is set,
        /// it lacks Pass. Piercing is not considered here. Example: with onlyClimbable true, a wall
        /// of type Pass|NonClimable is rejected by the climb test even when excludePassable is
        /// false.
        /// </summary>
        static bool ValidLevelCast(DynamicHit hit, bool onlyClimbable, bool excludePassable, int playerTeamID) {
            var type = GetWallType(hit);

            return (!onlyClimbable || IsClimbable(type)) &&
                    !IsOwnIcicle(hit, playerTeamID) &&
                   (!excludePassable || !IsPassing(type));
        }


        /// <summary>
        /// Zero distance or a zero direction returns an empty freshly allocated DynamicHits without
        /// querying the scene, so callers can still dispose the result uniformly. The default
        /// layermask of -1 has every bit set.
        /// </summary>
        public static DynamicHits Raycast(this Frame f, FPVector2 origin, FPVector2 direction, FP distance,
                                          int layermask = -1, DynamicScene.LinecastOptions options = DynamicScene.LinecastOptions.None) {
            if (distance == 0 || FPMathUtil.IsZero(direction))
            {
                return DynamicHits.Alloc();
            }
            
            // Caps the cast at the map's WorldSize; for example, a distance of 500 on a world size
            // of 200 casts only 200.
            if (distance > f.Map.WorldSize) distance = f.Map.WorldSize;
            return f.Scene.Raycast(origin, direction, distance, layermask, options);
        }

        /// <summary>
        /// The mask always includes the level layers and adds the player layers only when
        /// alsoCheckPlayer is set. The first hit in the order the scene returns that passes
        /// ValidLevelCast, or that is a player when players are allowed, is chosen. Distances are
        /// not compared here, unlike FirstLevelRaycastHit.
        /// </summary>
        public static bool LevelRaycastHit(this Frame f, FP originX, FP originY, FPVector2 direction, FP distance, int playerTeamID, bool onlyClimbable, bool excludePassable, bool alsoCheckPlayer, out DynamicHit hit) {
            int layermask = GameSettings.Instance.LevelMask;
            if (alsoCheckPlayer) layermask |= GameSettings.Instance.PlayerMask;

            var origin = new FPVector2(originX, originY);

            // StopAtFirstOverlap is always requested here; the early return inside the loop still
            // disposes hits through the using block.
            using (var hits = f.Raycast(origin, direction, distance, layermask, DynamicScene.LinecastOptions.StopAtFirstOverlap)) {

                // Draws the debug ray red when the scene returned any hit, even if every hit is
                // then rejected, and white otherwise.
                Draw.Ray(origin, direction * distance, hits.Count > 0 ? ColorRGBA.Red : ColorRGBA.White);

                for (int index = 0; index < hits.Count; index++) {
                    if (ValidLevelCast(hits[index], onlyClimbable, excludePassable, playerTeamID) || (alsoCheckPlayer && IsPlayer(hits[index]))) {
                        hit = hits[index];
                        return true;
                    }
                }
            }

            // Reached when the scene returned nothing or every hit failed the filter.
            hit = default;
            return false;
        }

        /// <summary>
        /// Do a quick raycast and check if it has a hit.
        /// No object creation or loops involved
        /// </summary>
        public static bool RaycastHit(this Frame f, FP originX, FP originY, FPVector2 direction, FP distance,
                                      int layermask = -1, DynamicScene.LinecastOptions options = DynamicScene.LinecastOptions.None) {
            return f.RaycastHit(new FPVector2(originX, originY), direction, distance, layermask, options);
        }

        /// <summary>
        /// Do a quick raycast and check if it has a hit.
        /// No object creation or loops involved
        /// </summary>
        public static bool RaycastHit(this Frame f, FPVector2 origin, FPVector2 direction, FP distance,
                                      int layermask = -1, DynamicScene.LinecastOptions options = DynamicScene.LinecastOptions.None) {
            // StopAtFirstOverlap is ORed into the caller's options, so it is always on. The result
            // only says whether any hit came back on the mask's layers, with no wall-type
            // filtering.
            using (var hits = f.Raycast(origin, direction, distance, layermask, options | DynamicScene.LinecastOptions.StopAtFirstOverlap)) {

                Draw.Ray(origin, direction * distance, hits.Count > 0 ? ColorRGBA.Red : ColorRGBA.White);
                
                return hits.Count > 0;
            }
        }

        /// <summary>
        /// Do a quick raycast and check if it has a hit that satisfies the filter
        /// </summary>
        public static bool RaycastHit(this Frame f, FP originX, FP originY, FPVector2 direction, FP distance,
                                      int layermask, DynamicScene.LinecastOptions options, Func<DynamicHit, bool> filter) {
            // The filter is called without a null check, so callers have to pass one. The method
            // returns true at the first hit, in scene order, that the filter accepts.
            var origin = new FPVector2(originX, originY);
            using (var hits = f.Raycast(origin, direction, distance, layermask, options | DynamicScene.LinecastOptions.StopAtFirstOverlap)) {

                Draw.Ray(origin, direction * distance, hits.Count > 0 ? ColorRGBA.Red : ColorRGBA.White);

                for (int index = 0; index < hits.Count; index++) {
                    if (filter(hits[index])) return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Keeps the hit with the smallest squared distance from origin among those the filter
        /// accepts; a null filter accepts all. Squared distance gives the same order as distance
        /// without a square root. Options are passed through unchanged, and no StopAtFirstOverlap
        /// is added.
        /// </summary>
        public static bool FirstRaycastHit(this Frame f, FPVector2 origin, FPVector2 direction, FP distance, out DynamicHit hit,
                                           int layermask, DynamicScene.LinecastOptions options, Func<DynamicHit, bool> filter) {
            using (var hits = f.Raycast(origin, direction, distance, layermask, options)) {

                Draw.Ray(origin, direction * distance, hits.Count > 0 ? ColorRGBA.Red : DefaultDebugColor);

                hit = default;
                if (hits.Count > 0) {
                    int resultIndex = -1;
                    // Starting at FP.MaxValue lets the first accepted hit always win. Because the
                    // test is strict, ties keep the earlier index: for squared distances 9, 4, 4
                    // with all accepted, index 1 is chosen.
                    FP closest = FP.MaxValue;
                    for (int index = 0; index < hits.Count; index++) {
                        var sqrDist = (origin - hits[index].Point).SqrMagnitude;
                        // The filter only runs for hits nearer than the current best, so it is not
                        // called for every hit.
                        if (sqrDist < closest && (filter == null || filter(hits[index]))) {
                            resultIndex = index;
                            closest = sqrDist;
                        }
                    }
                    if (resultIndex >= 0) {
                        hit = hits[resultIndex];
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Unfiltered nearest-hit variant. hit is set to default before the zero-length guard so
        /// the out value is assigned on every path.
        /// </summary>
        public static bool FirstRaycastHit(this Frame f, FPVector2 origin, FPVector2 direction, FP distance, out DynamicHit hit,
                                   int layermask = -1, DynamicScene.LinecastOptions options = DynamicScene.LinecastOptions.None) {
            hit = default;
            if (distance == 0 || FPMathUtil.IsZero(direction))
            {
                return false;
            }
            
            using (var hits = f.Raycast(origin, direction, distance, layermask, options)) {

                Draw.Ray(origin, direction * distance, hits.Count > 0 ? ColorRGBA.Red : DefaultDebugColor);

                if (hits.Count > 0) {
                    int resultIndex = -1;
                    FP closest = FP.MaxValue;
                    for (int index = 0; index < hits.Count; index++) {
                        var sqrDist = (origin - hits[index].Point).SqrMagnitude;
                        if (sqrDist < closest) {
                            resultIndex = index;
                            closest = sqrDist;
                        }
                    }
                    if (resultIndex >= 0) {
                        hit = hits[resultIndex];
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Nearest-hit selection where the acceptance test is ValidLevelCast, or being a player
        /// when alsoCheckPlayer is set. The mask is built as in LevelRaycastHit, but no
        /// StopAtFirstOverlap is requested.
        /// </summary>
        public static bool FirstLevelRaycastHit(this Frame f, FPVector2 origin, FPVector2 direction, FP distance, out DynamicHit hit,
                                                int playerTeamID, bool onlyClimbable, bool excludePassable, bool alsoCheckPlayer) {
            hit = default;
            if (distance == 0 || FPMathUtil.IsZero(direction))
            {
                return false;
            }

            int layermask = GameSettings.Instance.LevelMask;
            if (alsoCheckPlayer) layermask |= GameSettings.Instance.PlayerMask;

            using (var hits = f.Raycast(origin, direction, distance, layermask)) {

                Draw.Ray(origin, direction * distance, hits.Count > 0 ? ColorRGBA.Red : DefaultDebugColor);

                if (hits.Count > 0) {
                    int resultIndex = -1;
                    FP closest = FP.MaxValue;
                    for (int index = 0; index < hits.Count; index++) {
                        var sqrDist = (origin - hits[index].Point).SqrMagnitude;
                        // The distance test comes first, so the wall-type checks only run for hits
                        // nearer than the current best.
                        if (sqrDist < closest && (
                                ValidLevelCast(hits[index], onlyClimbable, excludePassable, playerTeamID) || (alsoCheckPlayer && IsPlayer(hits[index]))
                            )) {
                            resultIndex = index;
                            closest = sqrDist;
                        }
                    }
                    if (resultIndex >= 0) {
                        hit = hits[resultIndex];
                        return true;
                    }
                }

                return false;
            }
        }
        
        /// <summary>
        /// Result of FirstCircleCastHit. Distance and Fraction are measured from the start of the
        /// ray that hit, which lies on the circle's border. Centroid is where the circle's center
        /// would be when that border point touches the hit point.
        /// </summary>
        public struct FirstRayCastHit {
            /// <summary>
            /// False only in a default value, which FirstCircleCastHit returns when no accepted hit
            /// is found; the constructor always sets it true.
            /// </summary>
            public bool Hit;
            /// <summary>
            /// Entity pointer copied from the DynamicHit. It is null for static colliders, and
            /// GetWallType then falls back to StaticData.
            /// </summary>
            public unsafe void* Entity;
            public StaticColliderData StaticData;
            public FP Distance;
            /// <summary>
            /// Distance divided by the cast distance, so it is 0 at the ray start and 1 at the end
            /// of the cast.
            /// </summary>
            public FP Fraction;
            public FPVector2 Centroid;
            public FPVector2 Point;
            public FPVector2 Normal;

            /// <summary>
            /// Copies identity, point and normal from the hit; the caller supplies the measurements
            /// it derived from the ray.
            /// </summary>
            public unsafe FirstRayCastHit(DynamicHit hit, FP distance, FP fraction, FPVector2 centroid) {
                Hit = true;
                Entity = hit.Entity;
                Distance = distance;
                Fraction = fraction;
                Centroid = centroid;
                Point = hit.Point;
                Normal = hit.Normal;
                StaticData = hit.StaticData;
            }
        }

        /// <summary>
        /// Cast rayCount rays from around the border of a circle and get the closest from all of those
        /// </summary>
        public static FirstRayCastHit FirstCircleCastHit(this Frame f, FPVector2 origin, FP radius, FPVector2 direction, FP distance,
                                                               int layermask = -1, DynamicScene.LinecastOptions options = DynamicScene.LinecastOptions.None,
                                                               Func<FirstRayCastHit, bool> filter = null, int rayCount = 3) {
            // Ray starts are spread over the half circle facing direction, from -π/2 to +π/2
            // relative to its angle, in steps of π/(rayCount-1). For example, rayCount 3 puts rays
            // at -π/2, 0 and +π/2, which are the two sides and the front, and rayCount 5 uses
            // steps of π/4. rayCount has to be at least 2 for the step to be defined.
            FP start = FPMathUtil.RadAngleFromDirection(direction) - FP.PiOver2;
            FP diff = FP.Pi / (rayCount - 1);
            // closest is shared across all rays, so the result is the nearest accepted hit over
            // every ray, each measured from its own start.
            FP closest = FP.MaxValue;

            FirstRayCastHit result = new FirstRayCastHit();
            for (int rayIndex = 0; rayIndex < rayCount; rayIndex++) {
                // rad is the offset from the center to this ray's start; it is kept so the
                // centroid can be recovered later.
                FPVector2 rad = FPMathUtil.DirectionFromRadAngle(start + diff * rayIndex) * radius;
                FPVector2 rayOrigin = origin + rad;

                using (var hits = f.Raycast(rayOrigin, direction, distance, layermask, options)) {

                    Draw.Ray(rayOrigin, direction.Normalized * distance, hits.Count > 0 ? ColorRGBA.Red : ColorRGBA.Green);

                    for (int index = 0; index < hits.Count; index++) {
                        // Measured from rayOrigin on the border, not from the circle's center.
                        var sqrDist = (hits[index].Point - rayOrigin).SqrMagnitude;
                        if (sqrDist < closest) {
                            // The square root and fraction are only computed for candidates nearer
                            // than the current best. Example: a hit 2 units along an 8-unit cast
                            // gives a fraction of 0.25.
                            var sqrt = FPMath.Sqrt(sqrDist);
                            var fraction = sqrt / distance;
                            // Shifts the hit point back by the ray's offset. Example: with rad
                            // (0,1) and a hit at (5,1), the centroid is (5,0).
                            var centroid = hits[index].Point - rad;
                            var potential = new FirstRayCastHit(hits[index], sqrt, fraction, centroid);
                            // A rejected candidate does not update closest, so a farther hit that
                            // the filter accepts can still win later.
                            if (filter == null || filter(potential)) {
                                closest = sqrDist;
                                result = potential;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Generic variant that hands context0 to the filter on every call; otherwise it follows
        /// the same steps as the non-generic version.
        /// </summary>
        public static FirstRayCastHit FirstCircleCastHit<C0>(this Frame f, FPVector2 origin, FP radius, FPVector2 direction, FP distance,
                                                              int layermask, DynamicScene.LinecastOptions options, C0 context0,
                                                              Func<C0, FirstRayCastHit, bool> filter = null, int rayCount = 3) {
            FP start = FPMathUtil.RadAngleFromDirection(direction) - FP.PiOver2;
            FP diff = FP.Pi / (rayCount - 1);
            FP closest = FP.MaxValue;

            FirstRayCastHit result = new FirstRayCastHit();
            for (int rayIndex = 0; rayIndex < rayCount; rayIndex++) {
                FPVector2 rad = FPMathUtil.DirectionFromRadAngle(start + diff * rayIndex) * radius;
                FPVector2 rayOrigin = origin + rad;

                using (var hits = f.Raycast(rayOrigin, direction, distance, layermask, options)) {

                    Draw.Ray(rayOrigin, direction.Normalized * distance, hits.Count > 0 ? ColorRGBA.Red : ColorRGBA.Green);

                    for (int index = 0; index < hits.Count; index++) {
                        var sqrDist = (hits[index].Point - rayOrigin).SqrMagnitude;
                        if (sqrDist < closest) {
                            var sqrt = FPMath.Sqrt(sqrDist);
                            var fraction = sqrt / distance;
                            var centroid = hits[index].Point - rad;
                            var potential = new FirstRayCastHit(hits[index], sqrt, fraction, centroid);
                            if (filter == null || filter(context0, potential)) {
                                closest = sqrDist;
                                result = potential;
                            }
                        }
                    }
                }
            }

            return result;
        }

        public static bool AABBOverlap(FPBounds2D bounds1, FPBounds2D bounds2) {
            // Forwards the bounds' centers and half extents.
            return AABBOverlap(bounds1.Center, bounds1.Extents, bounds2.Center, bounds2.Extents);
        }

        /// <summary>
        /// Uses shape1's box extents and shape2's BoxExtents as half extents around the given
        /// positions; rotation plays no part.
        /// </summary>
        public static bool AABBOverlap(FPVector2 position1, DynamicShape shape1, FPVector2 position2, DynamicShapeConfig shape2) {
            return AABBOverlap(position1, shape1.Box.Extents, position2, shape2.BoxExtents);
        }

        /// <summary>
        /// Tests for a separating axis on X and on Y. Equality counts as overlap, so boxes that
        /// only touch overlap. Example: centers 0 and 3 on X with half extents 1 and 2 give 3 &gt;
        /// 3, which is false, so they overlap.
        /// </summary>
        public static bool AABBOverlap(FPVector2 center1, FPVector2 halfExtend1, FPVector2 center2, FPVector2 halfExtend2) {
            var seperation = false;

            seperation = seperation || FPMath.Abs(center1.X - center2.X) > (halfExtend1.X + halfExtend2.X);
            seperation = seperation || FPMath.Abs(center1.Y - center2.Y) > (halfExtend1.Y + halfExtend2.Y);

            return !seperation;
        }

        /// <summary>
        /// Both overlap depths must be strictly positive, so boxes that only touch return false
        /// here, unlike AABBOverlap. The manifold uses the smaller depth, and its normal points
        /// from box2 toward box1 on that axis; equal depths pick Y. Example: centers (0,0) and
        /// (1.5,0.2), half extents (1,1) each: overlapX 0.5, overlapY 1.8, penetration 0.5, normal
        /// (-1,0). On false, m stays default.
        /// </summary>
        public static bool AABBOverlapManifold(FPVector2 center1, FPVector2 halfExtend1, FPVector2 center2, FPVector2 halfExtend2, out Manifold m) {
            m = default;
            var overlapX = halfExtend1.X + halfExtend2.X - FPMath.Abs(center1.X - center2.X);
            var overlapY = halfExtend1.Y + halfExtend2.Y - FPMath.Abs(center1.Y - center2.Y);

            if (overlapX > 0 && overlapY > 0) {
                if (overlapX < overlapY) {
                    m.Penetration = overlapX;
                    m.Normal = new FPVector2(FPMath.SignInt(center1.X - center2.X), 0);
                } else {
                    m.Penetration = overlapY;
                    m.Normal = new FPVector2(0, FPMath.SignInt(center1.Y - center2.Y));
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Penetration depth along an axis-aligned Normal, as filled in by AABBOverlapManifold.
        /// </summary>
        public struct Manifold {
            public FP Penetration;
            public FPVector2 Normal;
        }

        /// <summary>
        /// aabbExtends are half extents around aabbPosition; the bounds are inclusive, so points on
        /// an edge count as inside.
        /// </summary>
        public static bool PointInsideAABB(FPVector2 point, FPVector2 aabbPosition, FPVector2 aabbExtends) {
            var local = point - aabbPosition;
            return (local.X >= -aabbExtends.X && local.X <= aabbExtends.X && local.Y >= -aabbExtends.Y && local.Y <= aabbExtends.Y);
        }

        /// <summary>
        /// Same inclusive test for a box centered at the origin.
        /// </summary>
        public static bool PointInsideAABB(FPVector2 point, FPVector2 aabbExtends) {
            return (point.X >= -aabbExtends.X && point.X <= aabbExtends.X && point.Y >= -aabbExtends.Y && point.Y <= aabbExtends.Y);
        }

        public static bool CircleAABBOverlap(FPVector2 circlePosition, FP circleRadius, FPVector2 aabbPosition, FPVector2 aabbExtends) {
            // Quick tests using circles around the box: the first is the circle through the
            // corners, the second is the circle through the shortest extent. Only the zone between
            // them needs the exact test below.
            FP sqrdist = (circlePosition - aabbPosition).SqrMagnitude;
            // The half-diagonal is the radius of the circle through the corners. With extents
            // (3,4) and radius 1 the max is 5, so center distances beyond 6 are rejected.
            FP max = aabbExtends.Magnitude;
            if (sqrdist > FPMathUtil.Square(max + circleRadius)) return false;
            FP min = FPMath.Min(aabbExtends.X, aabbExtends.Y);
            // With the same extents the min is 3, so distances under 4 are accepted without the
            // exact step.
            if (sqrdist < FPMathUtil.Square(min + circleRadius)) return true;

            // Tests the circle's point nearest the box center, along the line between the centers.
            // Coinciding centers never get here while min + radius is positive, because a distance
            // of 0 passes the previous test.
            var diff = (aabbPosition - circlePosition).Normalized;
            var diffPoint = circlePosition + circleRadius * diff;
            return PointInsideAABB(diffPoint, aabbPosition, aabbExtends);
        }

        /// <summary>
        /// Moves the circle into the rectangle's local frame by translating and then rotating by
        /// the negative rotation, then tests against an axis-aligned box at the origin.
        /// </summary>
        public static bool CircleRectangleOverlap(FPVector2 circlePosition, FP circleRadius, FPVector2 rectanglePosition, FPVector2 rectangleExtends, FP rectangleRotation) {
            var rot = circlePosition - rectanglePosition;
            rot = FPMathUtil.RadRotate(rot, -rectangleRotation);
            return CircleAABBOverlap(rot, circleRadius, FPVector2.Zero, rectangleExtends);
        }

        /// <summary>
        /// Each collider's kind comes from its data: non-zero extends makes it a box and a positive
        /// radius makes it a circle. Having both trips the assert, and having neither makes the
        /// result false. The pair of kinds then picks the test.
        /// </summary>
        public static bool ColliderOverlap(Transform2D transformA, Collider2D colliderA, Transform2D transformB, Collider2D colliderB) {
            var colliderAboxCollider = colliderA.Extends.SqrMagnitude > 0;
            var colliderBboxCollider = colliderB.Extends.SqrMagnitude > 0;

            var colliderACircleCollider = colliderA.Radius > 0;
            var colliderBCircleCollider = colliderB.Radius > 0;
            Assert.Check(!((colliderAboxCollider && colliderACircleCollider) || (colliderBboxCollider && colliderBCircleCollider)), $"Collider2D cant have extends and radius");

            if ((!colliderAboxCollider && !colliderACircleCollider) || (!colliderBboxCollider && !colliderBCircleCollider)) return false;

            if (colliderAboxCollider && colliderBboxCollider) {
                // With both rotations at 0, offsets are added unrotated and a plain AABB test is
                // enough.
                if (transformA.Rotation == 0 && transformB.Rotation == 0) {
                    return PhysicsUtil.AABBOverlap(transformA.Position + colliderA.Offset, colliderA.Extends,
                                                   transformB.Position + colliderB.Offset, colliderB.Extends);
                } else {

                    // Offsets are rotated with their transform to find each box's world center.
                    var centerA = transformA.Position + FPMathUtil.RadRotate(colliderA.Offset, transformA.Rotation);
                    var centerB = transformB.Position + FPMathUtil.RadRotate(colliderB.Offset, transformB.Rotation);

                    // Each box's half-diagonal is the radius of a circle around it; if those
                    // circles are farther apart than the sum of their radii, the boxes cannot
                    // meet.
                    var magA = colliderA.Extends.Magnitude;
                    var magB = colliderB.Extends.Magnitude;
                    var sqrDist = (centerB - centerA).SqrMagnitude;
                    if (sqrDist > FPMathUtil.Square(magA + magB)) return false;

                    // The smaller box's bounding circle is tested against the other rotated box as
                    // a further early reject, before the exact box test in FPCollision.
                    if (magA < magB) {
                        if (!CircleRectangleOverlap(centerA, magA, centerB, colliderB.Extends, transformB.Rotation))
                            return false;
                    } else {
                        if (!CircleRectangleOverlap(centerB, magB, centerA, colliderA.Extends, transformA.Rotation))
                            return false;
                    }

                    return FPCollision.BoxIntersectsBox(centerA, colliderA.Extends, transformA.Rotation, centerB, colliderB.Extends, transformB.Rotation);
                }
            } else if (colliderACircleCollider && colliderBCircleCollider) {

                var centerA = transformA.Position + FPMathUtil.RadRotate(colliderA.Offset, transformA.Rotation);
                var centerB = transformB.Position + FPMathUtil.RadRotate(colliderB.Offset, transformB.Rotation);

                // Circles overlap when the distance between centers is at most the sum of the
                // radii, so circles that only touch count as overlapping.
                return (centerA - centerB).Magnitude <= (colliderA.Radius + colliderB.Radius);
            } else {
                // Mixed pair: the circle's rotated center is tested against the box in the box's
                // own rotated frame.
                if (colliderACircleCollider) return PhysicsUtil.CircleRectangleOverlap(transformA.Position + FPMathUtil.RadRotate(colliderA.Offset, transformA.Rotation), colliderA.Radius,
                                                                                       transformB.Position + FPMathUtil.RadRotate(colliderB.Offset, transformB.Rotation), colliderB.Extends,
                                                                                       transformB.Rotation);
                else return PhysicsUtil.CircleRectangleOverlap(transformB.Position + FPMathUtil.RadRotate(colliderB.Offset, transformB.Rotation), colliderB.Radius,
                                                               transformA.Position + FPMathUtil.RadRotate(colliderA.Offset, transformA.Rotation), colliderA.Extends,
                                                               transformA.Rotation);
            }
        }

        /// <summary>
        /// Scratch buffer of four edge directions; every BoxOverlap call overwrites all four
        /// entries before reading them.
        /// </summary>
        static FPVector2[] axes = new FPVector2[4]; // axis landmark for the 4 edges, 4 since 4 edges

        /// <summary>
        /// Each box is four corners, ordered so that 0–3 and 0–1 are edges. The boxes are separated
        /// exactly when their projections have a gap on one of the four edge directions, and the
        /// method returns false at the first such gap. Projections that only touch count as
        /// overlapping.
        /// </summary>
        public static bool BoxOverlap(FPVector2[] box1, FPVector2[] box2) {
            // axes 0 and 1 are for box1 and parallel to each edge
            axes[0] = box1[0] - box1[3]; // going along new X axis     
            axes[1] = box1[0] - box1[1]; // going along new Y axis
            axes[2] = box2[0] - box2[3];
            axes[3] = box2[0] - box2[1];

            for (int i = 0; i < 4; i++) {
                // get the current axis
                FPVector2 axis = axes[i];
                FP axisSqr = axis.SqrMagnitude;

                FP min1 = FP.MaxValue;
                FP max1 = FP.MinValue;
                FP min2 = FP.MaxValue;
                FP max2 = FP.MinValue;
                // for each vertex, project to the current axis and track the min & max values
                for (int j = 0; j < 4; j++) {
                    ProjectAndAssignMinAndMaxValues(box1[j], axis, axisSqr, ref min1, ref max1);
                    ProjectAndAssignMinAndMaxValues(box2[j], axis, axisSqr, ref min2, ref max2);
                }
                // a gap between the projections on one axis separates the boxes
                if (max1 < min2 || max2 < min1)
                    return false;
            }
            return true;
        }

        static void ProjectAndAssignMinAndMaxValues(FPVector2 point, FPVector2 axis, FP axisSqr, ref FP min, ref FP max) {
            // Algebraically, projectionV equals Dot(point, axis); all values on one axis share
            // that scale, so their min and max can be compared. Corners 0, 1 and 3 must differ
            // from one another, or axisSqr is zero.
            FPVector2 projection = (FPVector2.Dot(point, axis) / axisSqr) * axis;
            FP projectionV = FPVector2.Dot(projection, axis);
            if (min > projectionV)
                min = projectionV;

            if (max < projectionV)
                max = projectionV;
        }

        /// <summary>
        /// Circles move as p1 + t·v1 and p2 + t·v2. Contact is solved from |(p1-p2) + t(v1-v2)|² =
        /// (r1+r2)², where i1 = |v1-v2|², i2 = 2(p1-p2)·(v1-v2) and i3 = |p1-p2|² - (r1+r2)². The
        /// smaller root is the first contact, and only t in [0,1] counts.
        /// </summary>
        public static bool CircleSwipeIntersection(FPVector2 p1, FPVector2 p2, FPVector2 v1, FPVector2 v2, FP r1, FP r2, out FP t) {
            FP i1 = FPMathUtil.Square(v1.X) - (2 * v1.X * v2.X) + FPMathUtil.Square(v2.X)
                  + FPMathUtil.Square(v1.Y) - (2 * v1.Y * v2.Y) + FPMathUtil.Square(v2.Y);
            FP i2 = (2 * p1.X * v1.X) - (2 * p1.X * v2.X) + (2 * p1.Y * v1.Y) -
                    (2 * p1.Y * v2.Y) - (2 * p2.X * v1.X) + (2 * p2.X * v2.X) -
                    (2 * p2.Y * v1.Y) + (2 * p2.Y * v2.Y);

            FP i3 = FPMathUtil.Square(p1.X) - (2 * p1.X * p2.X) + FPMathUtil.Square(p1.Y) - (2 * p1.Y * p2.Y) + FPMathUtil.Square(p2.X) + FPMathUtil.Square(p2.Y)
                   - FPMathUtil.Square(r1) - (2 * r1 * r2) - FPMathUtil.Square(r2);

            // Example: p1 (0,0), p2 (10,0), v1 (10,0), v2 (0,0), radii 1: i1 = 100, i2 = -200, i3
            // = 96, discriminant 1600, t = (200-40)/200 = 0.8, when the centers are 2 apart.
            var discriminant = FPMathUtil.Square(i2) - (4 * i1 * i3);

            // A zero discriminant, meaning the circles only graze, is treated as no contact.
            if (discriminant <= 0) {
                t = 0;
                return false;
            }

            // A zero quadratic term is handled linearly. With identical velocities i2 is also
            // zero, so the discriminant test has already returned.
            if (i1 == 0) {
                if (i2 == 0)
                    t = -i3;
                else
                    t = -(i3 / i2);
            } else
                t = (-i2 - FPMath.Sqrt(discriminant)) / (2 * i1);

            // Circles that already overlap at t = 0 have i3 < 0, which makes the smaller root
            // negative, so the result is false.
            return t >= 0 && t <= 1;
        }

        /// <summary>
        /// Contact result: each circle's center at the moment of contact, and each one's normalized
        /// motion over the step in which contact was found.
        /// </summary>
        public struct SwipeIntersectionResult {
            public bool Collided;
            public FPVector2 Position1;
            public FPVector2 Position2;
            public FPVector2 Direction1;
            public FPVector2 Direction2;

            public SwipeIntersectionResult(bool collided, FPVector2 position1, FPVector2 position2, FPVector2 direction1, FPVector2 direction2) {
                Collided = collided;
                Position1 = position1;
                Position2 = position2;
                Direction1 = direction1;
                Direction2 = direction2;
            }
        }

        /// <summary>
        /// segments from Frame.Count -> 0, with 0 being the last transform
        /// </summary>
        public static SwipeIntersectionResult CircleMultiSwipeIntersection(FPVector2[] segments1, FP[] timings1, int count1, FP radius1,
                                                                           FPVector2[] segments2, FP[] timings2, int count2, FP radius2) {
            // Walks two timed paths on a merged timeline. Each step ends at the earlier of the two
            // next sample times, and a swept-circle test runs over that window. The path or paths
            // whose next sample ended the window advance. Example: timings1 {0,1,2} and timings2
            // {0,0.5,2} give windows ending at 0.5 (path 2 advances), then 1 (path 1), then 2
            // (both), and the loop stops.
            int indexer1 = 0;
            int indexer2 = 0;
            FP lastTime = FP._0;
            // Stops once either path has no segment left; the arrays need at least count entries.
            while (indexer1 < (count1 - 1) && indexer2 < (count2 - 1)) {
                var pointA1 = segments1[indexer1];
                var pointA2 = segments2[indexer2];

                var pointB1 = segments1[indexer1 + 1];
                var pointB2 = segments2[indexer2 + 1];

                var pointB1Time = timings1[indexer1 + 1];
                var pointB2Time = timings2[indexer2 + 1];

                var lastTimeHold = lastTime;
                lastTime = FPMath.Min(pointB1Time, pointB2Time);

                var position1A = FPVector2.Lerp(pointA1, pointB1, FPMathUtil.InverseLerp(lastTimeHold, lastTime, timings1[indexer1]));
                var position1B = FPVector2.Lerp(pointA1, pointB1, FPMathUtil.InverseLerp(lastTimeHold, lastTime, pointB1Time));
                var dir1 = position1B - position1A;
                var position2A = FPVector2.Lerp(pointA2, pointB2, FPMathUtil.InverseLerp(lastTimeHold, lastTime, timings2[indexer2]));
                var position2B = FPVector2.Lerp(pointA2, pointB2, FPMathUtil.InverseLerp(lastTimeHold, lastTime, pointB2Time));
                var dir2 = position2B - position2A;

                var intersected = CircleSwipeIntersection(position1A, position2A, dir1, dir2, radius1, radius2, out FP newTime);
                if (intersected) {
                    // Contact positions are interpolated with the contact fraction over this
                    // step's positions.
                    return new SwipeIntersectionResult(true, FPVector2.Lerp(position1A, position1B, newTime), FPVector2.Lerp(position2A, position2B, newTime), dir1.Normalized, dir2.Normalized);
                }

                // When both next samples have the same time, both indexes advance.
                if (lastTime == pointB1Time) indexer1++;
                if (lastTime == pointB2Time) indexer2++;

            }

            // Default result with Collided false when no step found contact.
            return default;
        }

        /// <summary>
        /// segments from Frame.Count -> 0, with 0 being the last transform
        /// </summary>
        public static unsafe SwipeIntersectionResult CircleMultiSwipeIntersection(FPVector2* segments1, FP* timings1, int count1, FP radius1,
                                                                                  FPVector2* segments2, FP* timings2, int count2, FP radius2) {
            // Pointer variant with the same merged-timeline walk; the caller must keep count
            // entries readable behind each pointer for the whole call.
            int indexer1 = 0;
            int indexer2 = 0;
            FP lastTime = FP._0;
            while (indexer1 < (count1 - 1) && indexer2 < (count2 - 1)) {
                var pointA1 = segments1[indexer1];
                var pointA2 = segments2[indexer2];

                var pointB1 = segments1[indexer1 + 1];
                var pointB2 = segments2[indexer2 + 1];

                var pointB1Time = timings1[indexer1 + 1];
                var pointB2Time = timings2[indexer2 + 1];

                var lastTimeHold = lastTime;
                lastTime = FPMath.Min(pointB1Time, pointB2Time);

                var position1A = FPVector2.Lerp(pointA1, pointB1, FPMathUtil.InverseLerp(lastTimeHold, lastTime, timings1[indexer1]));
                var position1B = FPVector2.Lerp(pointA1, pointB1, FPMathUtil.InverseLerp(lastTimeHold, lastTime, pointB1Time));
                var dir1 = position1B - position1A;
                var position2A = FPVector2.Lerp(pointA2, pointB2, FPMathUtil.InverseLerp(lastTimeHold, lastTime, timings2[indexer2]));
                var position2B = FPVector2.Lerp(pointA2, pointB2, FPMathUtil.InverseLerp(lastTimeHold, lastTime, pointB2Time));
                var dir2 = position2B - position2A;

                var intersected = CircleSwipeIntersection(position1A, position2A, dir1, dir2, radius1, radius2, out FP newTime);
                if (intersected) {
                    return new SwipeIntersectionResult(true, FPVector2.Lerp(position1A, position1B, newTime), FPVector2.Lerp(position2A, position2B, newTime), dir1.Normalized, dir2.Normalized);
                }

                if (lastTime == pointB1Time) indexer1++;
                if (lastTime == pointB2Time) indexer2++;

            }

            return default;
        }

        /// <summary>
        /// Color of the debug ray when nothing is hit in the nearest-hit casts. It is a mutable
        /// static, so changing it affects every later call.
        /// </summary>
        public static ColorRGBA DefaultDebugColor = ColorRGBA.White;

        /// <summary>
        /// A point is inside when it is on the non-positive side of all three edges, and points on
        /// an edge count. A triangle given in the opposite order reports interior points as
        /// outside.
        /// </summary>
        public static bool PointInsideTriangle(FPVector2 a, FPVector2 b, FPVector2 c, FPVector2 p) {
            return FPMathUtil.PointSideOfLine(a, b, p) <= 0 && FPMathUtil.PointSideOfLine(b, c, p) <= 0 && FPMathUtil.PointSideOfLine(c, a, p) <= 0;
        }

        /// <summary>
        /// True if the center is inside or lies within radius of any edge segment.
        /// </summary>
        public static bool CircleInsideTriangle(FPVector2 a, FPVector2 b, FPVector2 c, FPVector2 p, FP radius) {
            if (PhysicsUtil.PointInsideTriangle(a, b, c, p)) return true;
            return FPMathUtil.DistancePointLineSegment(a, b, p) <= radius || FPMathUtil.DistancePointLineSegment(b, c, p) <= radius || FPMathUtil.DistancePointLineSegment(c, a, p) <= radius;
        }

        /// <summary>
        /// Edge sum of (x2 - x1)(y2 + y1) over the closed outline; a positive sum is clockwise with
        /// Y up. Example: (0,0), (0,1), (1,1), (1,0) sums to 2, so it is clockwise. Collinear
        /// points give 0 and therefore false. The array needs at least one point.
        /// </summary>
        public static bool IsWindorderClockwise(FPVector2[] points) {
            FP output = FP._0;
            var cur = points[points.Length - 1];
            for (int i = 0; i < points.Length; i++) {
                var next = points[i];
                output += (next.X - cur.X) * (next.Y + cur.Y);
                cur = next;
            }
            return output > 0; // output < 0 ? counterClockWise : ClockWise;
        }

        /// <summary>
        /// Removes points where the outline turns the other way, repeating until a pass removes
        /// nothing. What is left is a convex outline in the winding direction that the dot-product
        /// test keeps; passes stop once fewer than two points are left (an outline wound the other
        /// way keeps none). With three or fewer points the array is left as is.
        /// </summary>
        public static void EliminateConcavePoints(ref FPVector2[] points) {
            if (points.Length <= 3) return;

            // Starting length at 0 forces the first pass to run.
            int length = 0;
            int resultIndex = points.Length;
            while (length != resultIndex && resultIndex >= 2) {
                length = resultIndex;
                resultIndex = 0;
                // Starting from the last two points checks the turn that wraps around the end of
                // the array.
                var pointA = points[length - 2];
                var pointB = points[length - 1];
                for (int i = 0; i < length; i++) {
                    var pointC = points[i];
                    var lineA = pointB - pointA;
                    var lineB = pointC - pointB;
                    // Rotates lineA to (y, -x) and dots it with the next edge; a negative result
                    // keeps pointB. Example: A (0,0), B (1,0), C (1,1) gives a dot of -1, so the
                    // left turn at B is kept.
                    var dot = FPVector2.Dot(new FPVector2(lineA.Y, -lineA.X), lineB);
                    if (dot < 0) {
                        // Writes only go to indexes already read in this pass, so compacting in
                        // place does not lose unread points. pointA advances only to kept points,
                        // so after a removal the next turn is measured from the last kept point.
                        points[resultIndex++] = pointB;
                        pointA = pointB;
                    }
                    pointB = pointC;
                }
            }

            // Trims the array to the points kept by the last pass.
            Array.Resize(ref points, resultIndex);
        }

        public static bool RayTriangleIntersection(FPVector2 rayOrigin, FPVector2 rayDirection, FPVector2[] verticies, FPVector2 offset) {
            // The offset is taken off the origin, which treats the vertices as local to that
            // offset.
            return RayTriangleIntersection(rayOrigin - offset, rayDirection, verticies);
        }

        public static bool RayTriangleIntersection(FPVector2 rayOrigin, FPVector2 rayDirection, FPVector2[] verticies) {
            FP _ = 0, __ = 0;
            return RayTriangleIntersection(rayOrigin, rayDirection, verticies, ref _, ref __);
        }

        /// <summary>
        /// Clips the segment origin + t·direction, t in [0,1], against a convex polygon with any
        /// number of vertices. Each edge normal is (y, -x). Edges with a negative denominator raise
        /// the near bound and the others lower the far bound, and bounds that cross reject at once.
        /// The result is true only if the near or far value lies in [0,1], so a segment entirely
        /// inside the polygon returns false.
        /// </summary>
        public static bool RayTriangleIntersection(FPVector2 rayOrigin, FPVector2 rayDirection, FPVector2[] verticies, ref FP nearLocation, ref FP farLocation) {
            nearLocation = FP.MinValue;
            farLocation = FP.MaxValue;
            // Last() throws on an empty array.
            var prevVertex = verticies.Last();
            for (int index = 0; index < verticies.Length; index++) {
                var curVertex = verticies[index];
                var edge = curVertex - prevVertex;
                var normal = new FPVector2(edge.Y, -edge.X);
                var aToStart = curVertex - rayOrigin;
                //(Vector2)((normal1 - start)/normal1*direction)- if negative outside the shape->abort
                //(Vector2)((normal2 - start)/normal2*direction)- if positive inside and largest distance remember
                //(Vector2)((normal3 - start)/normal3*direction)- if positive inside and smallest distance remember

                var nominator = FPVector2.Dot(aToStart, normal);
                var denominator = FPVector2.Dot(rayDirection, normal);

                // For an edge parallel to the ray, the sign of the nominator alone decides whether
                // the ray is on the outside of that edge.
                if (denominator == 0) {
                    if (nominator < 0) return false;
                } else {
                    var t = nominator / denominator;
                    if (denominator < 0) {
                        if (t > farLocation) return false;
                        if (t > nearLocation) nearLocation = t;
                    } else {
                        if (t < nearLocation) return false;
                        if (t < farLocation) farLocation = t;
                    }
                }
                prevVertex = curVertex;
            }

            return (nearLocation >= 0 && nearLocation <= 1) || (farLocation >= 0 && farLocation <= 1);
        }

        public static bool RayTriangleIntersection(FPVector2 rayOrigin, FPVector2 rayDirection, List<FPVector2> verticies, FPVector2 offset) {
            return RayTriangleIntersection(rayOrigin - offset, rayDirection, verticies);
        }

        public static bool RayTriangleIntersection(FPVector2 rayOrigin, FPVector2 rayDirection, List<FPVector2> verticies) {
            FP _ = 0, __ = 0;
            return RayTriangleIntersection(rayOrigin, rayDirection, verticies, ref _, ref __);
        }

        /// <summary>
        /// List variant of the same clipping. An empty list skips the loop, and its bounds of
        /// MinValue and MaxValue are both outside [0,1], so it returns false.
        /// </summary>
        public static bool RayTriangleIntersection(FPVector2 rayOrigin, FPVector2 rayDirection, List<FPVector2> verticies, ref FP nearLocation, ref FP farLocation) {
            nearLocation = FP.MinValue;
            farLocation = FP.MaxValue;
            var prevVertex = verticies.LastOrDefault();
            for (int index = 0; index < verticies.Count; index++) {
                var curVertex = verticies[index];
                var edge = curVertex - prevVertex;
                var normal = new FPVector2(edge.Y, -edge.X);
                var aToStart = curVertex - rayOrigin;
                //(Vector2)((normal1 - start)/normal1*direction)- if negative outside the shape->abort
                //(Vector2)((normal2 - start)/normal2*direction)- if positive inside and largest distance remember
                //(Vector2)((normal3 - start)/normal3*direction)- if positive inside and smallest distance remember

                var nominator = FPVector2.Dot(aToStart, normal);
                var denominator = FPVector2.Dot(rayDirection, normal);

                if (denominator == 0) {
                    if (nominator < 0) return false;
                } else {
                    var t = nominator / denominator;
                    if (denominator < 0) {
                        if (t > farLocation) return false;
                        if (t > nearLocation) nearLocation = t;
                    } else {
                        if (t < nearLocation) return false;
                        if (t < farLocation) farLocation = t;
                    }
                }
                prevVertex = curVertex;
            }

            return (nearLocation >= 0 && nearLocation <= 1) || (farLocation >= 0 && farLocation <= 1);
        }

        /// <summary>
        /// Accepts when every edge test is non-negative, with the boundary inside. This is the
        /// opposite sign from PointInsideTriangle, so the two expect opposite vertex orders.
        /// </summary>
        public static bool PointInsideConvexPolygon(FPVector2[] polygon, FPVector2 point) {
            var prevVertex = polygon[polygon.Length - 1];
            for (int index = 0; index < polygon.Length; index++) {
                var curVertex = polygon[index];
                var result = FPMathUtil.PointSideOfLine(prevVertex, curVertex, point);
                if (result < 0) return false;
                prevVertex = curVertex;
            }
            return true;
        }

        /// <summary>
        /// Solves |start + t·direction - center|² = r² and is true if either root lies in [0,1]; a
        /// zero direction makes a zero. Example: start (-2,0), direction (4,0), center at the
        /// origin, radius 1: a = 16, b = -16, c = 3, so t1 = 0.25. A segment entirely inside the
        /// circle has t1 &lt; 0 and t2 &gt; 1 and returns false.
        /// </summary>
        public static bool RayCicrlceIntersection(FPVector2 start, FPVector2 direction, FPVector2 center, FP radius) {
            var startToCenter = start - center;
            FP a = direction.SqrMagnitude; // dir.x * dir.x + dir.y * dir.y;
            FP b = 2 * FPVector2.Dot(startToCenter, direction);
            FP c = startToCenter.SqrMagnitude - (radius * radius);

            FP discriminant = b * b - 4 * a * c;

            // A zero discriminant, meaning a tangent line, still proceeds and can count as a hit.
            if (discriminant < 0) {
                return false;
            } else {
                discriminant = FPMath.Sqrt(discriminant);

                FP t1 = (-b - discriminant) / (2 * a);
                FP t2 = (-b + discriminant) / (2 * a);

                if (t1 >= 0 && t1 <= 1) {
                    // t1 is the intersection, and it's closer than t2
                    // (since t1 uses -b - discriminant)
                    return true;
                }

                // here t1 didn't intersect so we are either started
                // inside the sphere or completely past it
                if (t2 >= 0 && t2 <= 1) {
                    return true;
                }

                return false;
            }
        }
    }
}
