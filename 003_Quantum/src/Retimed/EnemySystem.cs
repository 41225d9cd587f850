using Photon.Deterministic;
using Quantum.Core;
using Quantum.Retimed.Systems;
using Quantum.Retimed.Util;

namespace Quantum.Retimed {
  public unsafe class EnemySystem {
    /// <summary>A level collider right under an enemy's body (a circle of radius).</summary>
    public static bool OnGround(Frame f, FPVector2 position, FP radius) {
      return f.RaycastHit(position, new FPVector2(0, -1), radius + FP._0_10, GameSettings.Instance.LevelMask, DynamicScene.LinecastOptions.SkipDynamic);
    }

    public static bool HitEnemy(Frame f, Entity* entity, EntityRef shooter) {
      var enemy = Entity.GetEnemy(entity);
      var transform = Entity.GetTransform2D(entity);
      var localTime = Entity.GetLocalTime(entity);
      // Each hit removes exactly one health point, whatever the shooter.
      enemy->Health--;
      var settings = enemy->Settings;


      // Zero or less counts as a kill, so an enemy already at zero health still dies on a further
      // hit.
      if (enemy->Health <= 0) {
        // Reads of enemy data after this destroy call rely on the pointers taken earlier still
        // being readable during this frame.
        f.DestroyEntity(entity);
        if (settings.DeathParticle.Instance != null)
          EffectSystem.CreateParticleEffect(f, settings.DeathParticle, transform->Position);
        if (settings.DeathSound.Instance != null)
          EffectSystem.CreateSoundEffect(f, settings.DeathSound, transform->Position);

        switch (settings) {
          case JumperEnemy jumperEnemy:
            // A drop count of zero or less spawns no bombs. The jumper is already destroyed, so its
            // position is taken from the transform read before.
            for (var i = 0; i < jumperEnemy.DeathDropCount; i++) {
              jumperEnemy.DeathBomb.Instance.Spawn(f, transform->Position);
              EffectSystem.CreateSoundEffect(f, GameSettings.Instance.AudioSettings.BombSpawn, transform->Position);
            }

            break;
          case BombEnemy bombEnemy:
            if (shooter.Type == EntityTypes.Player)
              f.Events.IncreaseStat(StatType.DuckBombDestroyed, f.GetPlayer((EntityRefPlayer)shooter)->Fields.PlayerRef, FP._1);
            break;
        }

        // Stats, score and achievements are kept per player, so other shooters get none.
        if (shooter.Type != EntityTypes.Player)
          return true;

        var player = f.GetPlayer((EntityRefPlayer)shooter);
        f.Events.IncreaseStat(StatType.EnemyKilled, player->Fields.PlayerRef, FP._1);
        player->Score.EnemyKillCount++;

        // The counter is stored per player slot; AchievementSystem resets it on a missed shot or
        // a death, so it reaches six after six kills in a row.
        var achievements = f.Global->Achievements.Players((int) player->Fields.PlayerRef);
        achievements->CurrentCrateHitCount++;
        if (achievements->CurrentCrateHitCount >= 6) {
          f.Events.SetAchievement(AchievementType.SixShotsSixKills, player->Fields.PlayerRef);
        }

        // Returns true only when the hit killed the enemy.
        return true;
      } else {
        // Stun and invincibility are measured in the enemy's own local time, so slow motion
        // stretches them.
        enemy->StunnEndTime = localTime->Time + settings.HitStunnDuration;
        enemy->InvincibleEndTime = localTime->Time + settings.InvincibleDuration;
        if (settings.HitParticle.Instance != null)
          EffectSystem.CreateParticleEffect(f, settings.HitParticle, transform->Position);
        if (settings.HitSound.Instance != null)
          EffectSystem.CreateSoundEffect(f, settings.HitSound, transform->Position);
        return false;
      }

    }
  }
}
