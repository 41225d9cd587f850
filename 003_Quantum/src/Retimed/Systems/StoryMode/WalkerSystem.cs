/*
 * Drives the walking enemies. Every frame each walker records whether it is in the air and which
 * walker trigger it stands in. While airborne or stunned it takes no action. On the ground, a new
 * trigger makes it jump, a wall ahead turns it around, and a living player ahead starts a charge.
 * A charge counts its wall bounces and ends in a stun.
 */
using Photon.Deterministic;
using Quantum.Core;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems.StoryMode
{
    /// <summary>
    /// Walkers walk and turn at walls and jump at the level's walker triggers; a player ahead makes
    /// them charge, bouncing off ChargeBounces walls before the crash stuns them.
    /// </summary>
    public class WalkerSystem : SystemBase
    {
        public override unsafe void Update(Frame f)
        {
            var audio = GameSettings.Instance.AudioSettings;
            WalkerIterator walkerIterator = f.GetAllWalkers();
            while (walkerIterator.Next())
            {
                Walker* walker = walkerIterator.Current;
                var settings = (WalkerEnemy) walker->Enemy.Settings;
                WalkerFields* fields = &walker->Fields;
                FPVector2 position = walker->Transform2D.Position;
                FP time = walker->LocalTime.Time;
                // A walker rising faster than 1 counts as in the air even while it touches the
                // ground, so a jump is not cut short on its first frame.
                fields->InAir = !EnemySystem.OnGround(f, position, settings.Radius) || walker->DynamicBody.Velocity.Y > FP._1;
                // Updated even in the air, so the trigger index is current when the walker lands.
                fields->CurrentWalkerTriggerIndex = GetTriggerIndex(f, position);

                // Airborne walkers keep their physics velocity unchanged.
                if (fields->InAir)
                    continue;
                // Landing ends a trigger jump.
                if (fields->State == WalkerState.Jump)
                    fields->State = WalkerState.Walk;
                if (walker->Enemy.StunnEndTime > time)
                {
                    walker->DynamicBody.Velocity.X = 0;
                    continue;
                }

                // A trigger makes a walking walker jump, but not again before it has been in another one.
                int trigger = fields->CurrentWalkerTriggerIndex;
                if (fields->State == WalkerState.Walk && trigger >= 0 && trigger != fields->LastWalkerTriggerIndex)
                {
                    // The trigger's jump velocity is given for a walk to the right; X is mirrored
                    // by the walk direction.
                    FPVector2 jump = ((LevelData) f.Map.UserAsset.Instance).WalkerTriggers[trigger].JumpVelocity;
                    fields->State = WalkerState.Jump;
                    fields->LastWalkerTriggerIndex = trigger;
                    fields->ActionStartTime = time;
                    walker->DynamicBody.Velocity = new FPVector2(jump.X * fields->WalkDirection, jump.Y);
                    continue;
                }

                // Looks for level geometry just beyond the walker's radius, 0.1 units past it, in
                // the walk direction, skipping dynamic bodies.
                bool wall = f.RaycastHit(position, new FPVector2(fields->WalkDirection, 0), settings.Radius + FP._0_10, GameSettings.Instance.LevelMask, DynamicScene.LinecastOptions.SkipDynamic);
                // The turn happens in every state, so a charge rebounds off the wall as well.
                if (wall)
                    fields->WalkDirection = -fields->WalkDirection;

                if (fields->State == WalkerState.Charge && wall)
                {
                    EffectSystem.CreateSoundEffect(f, audio.WalkerCrash, position);
                    // With ChargeBounces set to 2, the first two walls leave 1 and then 0 bounces.
                    // The third wall drops the count to -1, which stops the charge sound, returns
                    // the walker to walking and stuns it.
                    if (--fields->ChargeBouncesLeft < 0)
                    {
                        f.DestroySlowmotionSoundEffect(fields->RunSound);
                        fields->State = WalkerState.Walk;
                        walker->Enemy.StunnEndTime = time + settings.CrashStunDuration;
                        walker->DynamicBody.Velocity.X = 0;
                        continue;
                    }
                }
                else if (fields->State != WalkerState.Charge && !wall && PlayerAhead(f, position, fields->WalkDirection, settings))
                {
                    // A charge only starts on a frame with no wall ahead, and never while a charge
                    // is already running.
                    fields->State = WalkerState.Charge;
                    fields->ActionStartTime = time;
                    fields->ChargeBouncesLeft = settings.ChargeBounces;
                    // The sound handle is stored so that the crash can destroy that same sound.
                    fields->RunSound = EffectSystem.CreateSoundEffect(f, audio.WalkerCharge, position, walker->EntityRef, true);
                }

                // Sets horizontal speed every grounded frame; a charging walker uses ChargeSpeed
                // and every other state uses WalkSpeed.
                walker->DynamicBody.Velocity.X = fields->WalkDirection * (fields->State == WalkerState.Charge ? settings.ChargeSpeed : settings.WalkSpeed);
            }
        }

        /// <summary>
        /// Returns the index of the first walker trigger whose area contains the position, or -1 if
        /// there is none. When triggers overlap, the lower index wins.
        /// </summary>
        private static int GetTriggerIndex(Frame f, FPVector2 position)
        {
            WalkerTrigger[] triggers = ((LevelData) f.Map.UserAsset.Instance).WalkerTriggers;
            for (int i = 0; i < triggers.Length; i++)
                if (triggers[i].Area.Contains(position))
                    return i;

            return -1;
        }

        /// <summary>
        /// True if some living player is strictly ahead in the walk direction, no farther than
        /// ChargeRange, and within the walker's radius vertically. For example, with a direction of
        /// -1, a player at an X offset of -3 gives an ahead value of 3.
        /// </summary>
        private static unsafe bool PlayerAhead(Frame f, FPVector2 position, int direction, WalkerEnemy settings)
        {
            PlayerIterator playerIterator = f.GetAllPlayers();
            while (playerIterator.Next())
            {
                Player* player = playerIterator.Current;
                FPVector2 offset = player->Transform2D.Position - position;
                FP ahead = offset.X * direction;
                if (player->PlayerDeath.State == DeathState.Alive && FPMath.Abs(offset.Y) <= settings.Radius && ahead > 0 && ahead <= settings.ChargeRange)
                    return true;
            }

            return false;
        }
    }
}
