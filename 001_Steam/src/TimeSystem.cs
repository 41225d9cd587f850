/*
 * Drives the view's slow motion from the simulation. UpdateSlomotionVisuals follows each player's
 * SlowmotionCircle. ApplyTimeScales copies the LocalTime scale of slowed sound and particle
 * entities onto their audio and particles. The last three methods give each decoration its own
 * clock: SetLocalTimeScales picks the scale, UpdateTime advances Time by it, and
 * ApplyLocalTimeScales feeds both to shaders and animations.
 */
using MS.ECS;
using Quantum;
using UnityEngine;

/// <summary>
/// The view of slow motion: the players' slow-motion bubbles (grown by their tween, with their sounds), the
/// pitch of slowed sounds, the speed of slowed particles, and the local time of the level's decorations, which
/// run slowed inside an active bubble.
/// </summary>
public static class TimeSystem
{
  public const float SLOMOTION_TIME_SCALE = 0.2f;

  public static unsafe void UpdateSlomotionVisuals(Frame f, LocalComponents localComponents)
  {
    var players = f.GetAllPlayers();
    while (players.Next())
    {
      var player = players.Current;
      var local = localComponents.GetLocalSlowmotionCircle(player->EntityRef);
      if (local.Root == null)
      {
        continue;
      }

      var active = player->SlowmotionCircle.IsActive;
      local.Root.position = player->Transform2D.Position.ToUnityVector3();
      // TweenExpanding marks an expansion that has started, so the tween reset and start sound
      // happen once per activation, not on every frame.
      if (active && !local.TweenExpanding)
      {
        local.TweenExpanding = true;
        local.ScaleTween.Reset();
        local.ScaleTween.Play();
        local.Circle.SetActive(true);
        local.SoundStart.Play();
        local.SoundLoop.Play();
      }
      else if (!active && local.Circle.activeSelf)
      {
        local.TweenExpanding = false;
        local.Release();
        local.SoundLoop.Stop();
      }

      if (active)
      {
        // The tween advances only while the circle is active, by Unity's frame time, and its value
        // is written as the circle's scale.
        local.ScaleTween.Update(Time.deltaTime);
        TransformUtil.SetLocalScale(local.Circle.transform, local.ScaleTween.Value);
      }
    }
  }

  public static unsafe void ApplyTimeScales(Frame f, LocalComponents localComponents)
  {
    var sounds = f.GetAllSlowmotionSoundEffects();
    while (sounds.Next())
    {
      var sound = sounds.Current;
      var local = localComponents.GetLocalSoundEffect(sound->EntityRef);
      if (local.Source != null)
      {
        // For example, DefaultPitch 1 and a scale of 0.2 give pitch 0.2, so the sound plays slower
        // and lower.
        local.Source.pitch = local.DefaultPitch * sound->LocalTime.Scale.AsFloat;
      }
    }

    var particles = f.GetAllSlowmotionParticleEffects();
    while (particles.Next())
    {
      var local = localComponents.GetLocalParticleEffect(particles.Current->EntityRef);
      for (int i = 0; local.Systems != null && i < local.Systems.Systems.Length; i++)
      {
        // MainModule is a struct, but setting simulationSpeed on the copy still changes the
        // particle system.
        var main = local.Systems.Systems[i].main;
        main.simulationSpeed = particles.Current->LocalTime.Scale.AsFloat;
      }
    }
  }

  public static unsafe void SetLocalTimeScales(Frame f, EntityCollection entities)
  {
    foreach (var components in entities.Entities.Values)
    {
      var timeScale = Get<LocalTimeScale>(components);
      // A decoration with a Transform follows it; one without uses its fixed Position.
      Vector2 position = timeScale.Transform != null ? (Vector2) timeScale.Transform.position : timeScale.Position;
      var slowed = false;
      var players = f.GetAllPlayers();
      while (players.Next())
      {
        var circle = players.Current->SlowmotionCircle;
        // The decoration is slowed if it lies inside any player's active circle, judged by squared
        // distance. At 3 units with RadiusSqr 16, 9 < 16, so it is slowed; a decoration exactly on
        // the edge is not.
        slowed |= circle.IsActive && (position - players.Current->Transform2D.Position.ToUnityVector2()).sqrMagnitude < circle.RadiusSqr.AsFloat;
      }
      timeScale.Scale = slowed ? timeScale.SlomotionTimeScale : timeScale.DefaultTimeScale;
    }
  }

  public static void UpdateTime(EntityCollection entities, float deltaTime)
  {
    foreach (var components in entities.Entities.Values)
    {
      var timeScale = Get<LocalTimeScale>(components);
      // For example, deltaTime 0.016 at scale 0.2 adds 0.0032, so slowed decorations keep their
      // own, slower clock.
      timeScale.Time += deltaTime * timeScale.Scale;
    }
  }

  /// <summary>Grass sways by its local time, slowed materials and animations take its scale.</summary>
  public static void ApplyLocalTimeScales(Frame f, EntityCollection entities)
  {
    var grassSettings = Game.Assets.GeneralGrassSettings;
    foreach (var components in entities.Entities.Values)
    {
      var timeScale = Get<LocalTimeScale>(components);
      foreach (var component in components)
      {
        switch (component)
        {
          case SimpleGrass grass:
            // Sway = sin((Time + Offset) × Frequency × 2π) × Intensity, and Offset shifts each
            // grass object's phase. With Frequency 0.5, Intensity 0.1 and Time + Offset 0.5, this
            // gives sin(π/2) × 0.1 = 0.1.
            grass.Properties.SetFloat("_Sway", Mathf.Sin((timeScale.Time + grass.Offset) * grass.Frequency * 2 * Mathf.PI) * grass.Intensity);
            // The block is set back on the renderer after each change, because editing the block
            // alone doesn't affect rendering.
            grass.Renderer.SetPropertyBlock(grass.Properties);
            break;
          case DynamicGrass grass:
            // Dynamic grass takes its frequency and intensity from the shared GeneralGrassSettings
            // instead of its own.
            grass.Properties.SetFloat("_Sway", Mathf.Sin((timeScale.Time + grass.Offset) * grassSettings.Frequency * 2 * Mathf.PI) * grassSettings.Intensity);
            grass.Renderer.SetPropertyBlock(grass.Properties);
            break;
          case SlomotionMaterial material:
            material.Properties.SetFloat("_TimeScale", timeScale.Scale);
            material.Renderer.SetPropertyBlock(material.Properties);
            break;
          case SlomotionAnimation animation:
            animation.Animation.timeScale = timeScale.Scale;
            break;
        }
      }
    }
  }

  static T Get<T>(IComponent[] components) where T : class, IComponent
  {
    foreach (var component in components)
    {
      // The first match wins; the result is null if no component is a T.
      if (component is T found) return found;
    }
    return null;
  }
}
