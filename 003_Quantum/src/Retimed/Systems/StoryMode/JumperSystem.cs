/*
 * Runs each jumper through a loop of three states: waiting, crouching before the jump, and
 * jumping. Every frame it checks the ground under the jumper, clears horizontal drift while the
 * jumper stands, and sends a stunned jumper back to waiting. After the crouch, the jumper jumps
 * towards the nearest living player, found through FlyerSystem's helper. Landing ends the jump.
 */
using Quantum.Retimed.Assets;
using Photon.Deterministic;

namespace Quantum.Retimed.Systems.StoryMode
{
    /// <summary>
    /// Jumpers wait on the ground, crouch for JumpDelay and jump towards the nearest player.
    /// </summary>
    public class JumperSystem : SystemBase
    {
        public override unsafe void Update(Frame f)
        {
            JumperIterator jumperIterator = f.GetAllJumpers();
            while (jumperIterator.Next())
            {
                Jumper* jumper = jumperIterator.Current;
                var settings = (JumperEnemy) jumper->Enemy.Settings;
                JumperFields* fields = &jumper->Fields;
                FPVector2 position = jumper->Transform2D.Position;
                FP time = jumper->LocalTime.Time;
                bool onGround = EnemySystem.OnGround(f, position, settings.Radius);

                // A jumper standing on the ground and not in a jump has its horizontal speed set
                // to zero, so it does not slide.
                if (onGround && fields->State != JumperState.Jumping)
                    jumper->DynamicBody.Velocity.X = 0;

                // A stunned jumper waits anew.
                if (jumper->Enemy.StunnEndTime > time)
                {
                    fields->State = JumperState.Waiting;
                    fields->StateStart = time;
                    continue;
                }

                switch (fields->State)
                {
                    case JumperState.Waiting:
                        // The wait only ends on the ground, so a jumper that is still falling
                        // keeps waiting.
                        if (onGround && time - fields->StateStart >= settings.WaitDuration)
                            SetState(fields, JumperState.DelayingJump, time);
                        break;
                    case JumperState.DelayingJump:
                        if (time - fields->StateStart < settings.JumpDelay)
                            break;
                        // Passing FP.MaxValue as the radius means any living player counts,
                        // however far away.
                        Player* player = FlyerSystem.GetActivePlayerInRange(f, position, FP.MaxValue);
                        // Jumps left only when a player stands strictly to the left. If no player
                        // is alive or the X positions are equal, it jumps right.
                        FP direction = player != null && player->Transform2D.Position.X < position.X ? -1 : 1;
                        jumper->DynamicBody.Velocity = new FPVector2(settings.JumpVelocity.X * direction, settings.JumpVelocity.Y);
                        SetState(fields, JumperState.Jumping, time);
                        EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.JumperJump, position);
                        break;
                    case JumperState.Jumping:
                        // Touching the ground is not enough: the jumper must also rise no faster
                        // than 1. This keeps the frames right after takeoff, which are still on
                        // the ground, from ending the jump.
                        if (onGround && jumper->DynamicBody.Velocity.Y <= FP._1)
                            SetState(fields, JumperState.Waiting, time);
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the state together with its start time, which the Waiting and DelayingJump
        /// durations are measured from.
        /// </summary>
        private static unsafe void SetState(JumperFields* fields, JumperState state, FP time)
        {
            fields->State = state;
            fields->StateStart = time;
        }
    }
}
