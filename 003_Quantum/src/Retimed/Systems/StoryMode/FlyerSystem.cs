/*
 * Moves the flying enemies and provides two helpers that other enemy systems use as well. For each
 * flyer, Update either idles it while stunned, follows the nearest living player, or picks random
 * points inside the play area and flies to them. The flyer moves in a straight line, at a speed
 * scaled by the frame delta and by its own time scale. GetActivePlayerInRange is shared with
 * JumperSystem to find the nearest living player.
 */
using Photon.Deterministic;

namespace Quantum.Retimed.Systems.StoryMode
{
    public class FlyerSystem : SystemBase
    {
        /// <summary>
        /// Flyers search random points of the map until a player comes within SearchRadius, then
        /// follow the nearest player within FollowRadius; stunned they stay idle.
        /// </summary>
        public override unsafe void Update(Frame f)
        {
            FlyerIterator flyerIterator = f.GetAllFlyers();
            while (flyerIterator.Next())
            {
                Flyer* flyer = flyerIterator.Current;
                var settings = (FlyerEnemy) flyer->Enemy.Settings;
                FlyerFields* fields = &flyer->Fields;
                FPVector2 position = flyer->Transform2D.Position;

                // A stunned flyer does not move. Because its state becomes Idle, it picks a fresh
                // search target on the first frame after the stun.
                if (flyer->Enemy.StunnEndTime > flyer->LocalTime.Time)
                {
                    fields->State = FlyerState.Idle;
                    continue;
                }

                // Once a flyer follows a player it uses FollowRadius, and otherwise it uses
                // SearchRadius, so the radius for keeping a target can differ from the radius for
                // finding one.
                Player* player = GetActivePlayerInRange(f, position, fields->State == FlyerState.Follow ? settings.FollowRadius : settings.SearchRadius);
                if (player != null)
                {
                    fields->State = FlyerState.Follow;
                    fields->Target = player->Transform2D.Position;
                }
                else if (fields->State != FlyerState.Search || position == fields->Target)
                {
                    // A new random target is chosen when the flyer was not searching before, for
                    // example right after it lost a player, or when it has reached its last
                    // target.
                    fields->State = FlyerState.Search;
                    fields->Target = GetRandomPointInsideMap(f);
                }

                // Distance this frame, slowed or sped up by the flyer's own time scale.
                FP step = settings.Speed * f.Global->Time.DeltaTime * flyer->LocalTime.Scale;
                FPVector2 toTarget = fields->Target - position;
                // Within one step the flyer snaps exactly onto the target, which makes the
                // position equal to Target and triggers a new search point on the next frame. For
                // example, with a step of 0.5 and 0.3 left, it snaps.
                flyer->Transform2D.Position = toTarget.Magnitude <= step ? fields->Target : position + toTarget.Normalized * step;
            }
        }

        public static FPVector2 GetRandomPointInsideMap(Frame f)
        {
            var level = (LevelData)f.Map.UserAsset;
            return level.PlayArea.RandomPoint(f);
        }

        /// <summary>
        /// Returns the nearest living player whose distance is at most radius, or null if there is
        /// none. When two players are equally close, the one found first wins, because only a
        /// strictly smaller distance replaces the current target.
        /// </summary>
        public static unsafe Player* GetActivePlayerInRange(Frame f, FPVector2 center, FP radius)
        {
            PlayerIterator playerIterator = f.GetAllPlayers(false);
            Player* target = null;
            FP targetDistance = FP.MaxValue;
            while (playerIterator.Next())
            {
                Player* player = playerIterator.Current;
                if (player->PlayerDeath.State != DeathState.Alive)
                    continue;

                FP distance = FPVector2.Distance(center, player->Transform2D.Position);
                if (distance > radius || distance >= targetDistance)
                    continue;

                targetDistance = distance;
                target = player;
            }

            return target;
        }
    }
}
