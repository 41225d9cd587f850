/*
 * Drives time in three steps. The first marks a slow-motion circle active when an enabled danger
 * trigger overlaps it and the kill rule allows it. The second sets each local time's scale to its
 * slow-motion scale when it lies inside any active circle. The third advances every local time and
 * the global clocks. The second step reads the IsActive flag written by the first, and the third
 * reads the Scale written by the second, so a different order would use the previous frame's
 * values.
 */
using Quantum.Retimed.Util;
using static Photon.Deterministic.FP;

namespace Quantum.Retimed.Systems
{

    public class TimeSystem_SetSlomotionCircles : SystemBase
    {
        public override unsafe void Update(Frame f)
        {
            using var circleFilters = f.GetAllSlowmotionCircles();
            using var triggerFilters = f.GetAllDangerTriggers();

            for (var ci = 0; ci < circleFilters.Count; ci++)
            {
                var circle = circleFilters[ci].SlowmotionCircle;
                // Because this starts false and IsActive is written unconditionally below, a
                // disabled circle or a frame with no triggers clears any stale active flag.
                var circleActive = false;
                var circleEntity = circleFilters[ci].Entity;

                if (!circle->Disabled)
                {
                    var circleTransform = Entity.GetTransform2DOrDefault(circleEntity);
                    var circleTeamId = Entity.GetTeamIDOrMinusTwo(circleEntity);

                    for (var ti = 0; ti < triggerFilters.Count; ti++)
                    {
                        var trigger = triggerFilters[ti].DangerTrigger;

                        if (trigger->Disabled) continue;

                        var triggerEntity = triggerFilters[ti].Entity;

                        // In case of Timler's saw, it is a special case since the projectile that created it dies, the trigger also dies.
                        // Hence we compare the projectile to see if the slowown should affect us.
                        // For enemy-owned projectiles, the teamid of -1 used wont work so we need to make a special case

                        var triggerTeamId = Entity.GetTeamIDOrMinusTwo(triggerEntity);
                        var triggerTransform = Entity.GetTransform2DOrDefault(triggerEntity);
                        // The -2 fallback for entities without a team is excluded, so two
                        // team-less entities never count as the same team.
                        var isFriendlyTeamAndNotPlayerOwned = triggerTeamId == circleTeamId && triggerTeamId != -2;

                        
                        // The fourth argument is true when the trigger belongs to the circle's own
                        // entity.
                        var allowKill = DeathSystem.AllowKill(f, trigger->SlowOwnEntityID, trigger->SlowOwnTeamID, trigger->Owner == circleEntity->EntityRef, isFriendlyTeamAndNotPlayerOwned);


                        var overlap = PhysicsUtil.ColliderOverlap(circleTransform, circle->Trigger, triggerTransform, trigger->Trigger);

                        // Results are OR-accumulated without breaking out of the loop, so a single
                        // overlapping, permitted trigger is enough to activate the circle.
                        circleActive |= overlap && allowKill;
                    }
                    
                }

                circle->IsActive = circleActive;

                if (circleActive && circleEntity->Type == EntityTypes.Player)
                {
                    // This adds the global scaled delta that TimeSystem_UpdateTime writes into
                    // Global->Time.DeltaTime.
                    f.Events.IncreaseStat(StatType.TotalSlowmotionDuration, f.GetPlayer((EntityRefPlayer)circleEntity->EntityRef)->Fields.PlayerRef, f.Global->Time.DeltaTime);
                }
            }
        }
    }


    public class TimeSystem_SetLocalTimeScales : SystemBase
    {
        public override unsafe void Update(Frame f)
        {
            using var localTimeEntities = f.GetAllLocalTimes();
            using var slowmoCircleEnties = f.GetAllSlowmotionCircles();

            for (var localTimeI = 0; localTimeI < localTimeEntities.Count; localTimeI++)
            {
                var localTimeFilter = localTimeEntities[localTimeI];

                var localTime = localTimeFilter.LocalTime;

                var localTimeCenter = Entity.GetTransform2D(localTimeFilter.Entity)->Position;

                var inSlomo = false;

                for (var slowmoI = 0; slowmoI < slowmoCircleEnties.Count; slowmoI++)
                {
                    var slowmoCircle = slowmoCircleEnties[slowmoI].SlowmotionCircle;

                    var slowmoCircleCenter = Entity.GetTransform2D(slowmoCircleEnties[slowmoI].Entity)->Position;

                    // Squared distances avoid a square root. For example, a circle with RadiusSqr
                    // 9 contains a point at offset (2,2), whose distSqr is 8.
                    var distSqr = (slowmoCircleCenter - localTimeCenter).SqrMagnitude;

                    // The boundary is inclusive and inactive circles are ignored. Overlapping
                    // circles do not stack: the result is a single flag.
                    inSlomo |= distSqr <= slowmoCircle->RadiusSqr && slowmoCircle->IsActive;
                }

                // The scale is an either/or choice between the two stored values, with no
                // blending.
                localTime->Scale = inSlomo ? localTime->SlomotionTimeScale : localTime->DefaultTimeScale;
            }
        }
    }


    public class TimeSystem_UpdateTime : SystemBase
    {
        public override unsafe void Update(Frame f)
        {
            var unscaledDeltaTime = f.DeltaTime;
            // Global TimeScale multiplies every clock except the unscaled ones.
            var scaledDeltaTime = unscaledDeltaTime * f.Global->Time.TimeScale;
            
            using (var localTimeEntities = f.GetAllLocalTimes())
            {
                for (var i = 0; i < localTimeEntities.Count; i++)
                {
                    var time = localTimeEntities[i].LocalTime;

                    // Worked example: DeltaTime 1/60, TimeScale 1 and Scale 0.5 give +1/120 of
                    // local time this frame.
                    time->Time += scaledDeltaTime * time->Scale;
                }
            }

            f.Global->Time.DeltaTime = scaledDeltaTime;
            // The previous values are stored before incrementing, so Time minus PreviousTime
            // equals this frame's scaled step. The unscaled pair below ignores TimeScale.
            f.Global->Time.PreviousTime = f.Global->Time.Time;
            f.Global->Time.Time += scaledDeltaTime;

            f.Global->Time.PreviousUnscaledTime = f.Global->Time.UnscaledTime;
            f.Global->Time.UnscaledTime += unscaledDeltaTime;
        }
    }
}
