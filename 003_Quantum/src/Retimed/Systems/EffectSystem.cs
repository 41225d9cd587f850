/*
 * Creates short-lived effect entities (sounds, particles, decoils) for the view to play, each with
 * a reset local time and a LifeSpan end time. The surface-specific helpers ask
 * GetFirstNonNullEffectRegionValue for the setting. It returns the first effect region containing
 * the position that sets a value, or else the default region. When neither has one, the helper
 * creates nothing.
 */
using Photon.Deterministic;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems {
	public partial class EffectSystem {
		/// <summary>
		/// Local time after which a sound or particle entity is removed; the view has played it by then.
		/// </summary>
		private static readonly FP EFFECT_LIFE_SPAN = 5;

		/// <summary>
		/// The view plays the sound when the entity appears. With a parent the sound follows it and
		/// goes with it; a looping sound lives until it is destroyed.
		/// </summary>
		public static unsafe EntityRefSlowmotionSoundEffect CreateSoundEffect(Frame f, SoundEffectLink settings, FPVector2 position, EntityRef parent, bool loop) {
			var sound = f.CreateSlowmotionSoundEffect();
			sound->Transform2D.Position = position;
			sound->Fields.SoundEffect = settings.Instance;
			sound->TransformParent.Parent = parent;
			sound->LocalTime.Reset();
			// LifeSpanSystem compares this with the entity's local time, reset just above, so it
			// works as a duration; FP.MaxValue keeps a looping sound alive until it is destroyed.
			sound->LifeSpan.EndTime = loop ? FP.MaxValue : EFFECT_LIFE_SPAN;
			return (EntityRefSlowmotionSoundEffect) sound->EntityRef;
		}

		public static unsafe void CreateParticleEffect(Frame f, ParticleEffectLink settings, FPVector2 position, FP angle = default) {
			var particle = f.CreateSlowmotionParticleEffect();
			particle->Transform2D.Position = position;
			particle->Transform2D.Rotation = angle;
			particle->Fields.ParticleEffect = settings.Instance;
			particle->LocalTime.Reset();
			particle->LifeSpan.EndTime = EFFECT_LIFE_SPAN;
		}

		public static unsafe void CreateDecoilEffect(Frame f, DecoilEffectLink settings, FPVector2 position, FP angle) {
			var animation = GameSettings.Instance.AnimationSettings;
			var decoil = f.CreateDecoil();
			decoil->Transform2D.Position = position;
			decoil->Transform2D.Rotation = angle;
			decoil->Fields.DecoilEffect = settings.Instance;
			decoil->LocalTime.Reset();
			// A decoil stays for its life time plus its fade, both from the animation settings.
			decoil->LifeSpan.EndTime = animation.DecoilLifeTime + animation.DecoilFadeDuration;
		}

		public static void CreateSoundEffect(Frame f,SoundEffectLink settings) {
			//we use a default far away position because an entity should be removed after some time after playing. This is just a safety since the system is frame dependent
			CreateSoundEffect(f, settings, new FPVector2(1000, 1000));
		}

		public static unsafe void CreateSoundEffect(Frame f, SoundEffectLink settings, FPVector2 position) {
			// No parent and no loop: the sound stays at position and ends after EFFECT_LIFE_SPAN.
			CreateSoundEffect(f, settings, position, EntityRef.None, false);
		}

		/// <summary>
		/// Only a bounce sound is created for a reflect, no particle.
		/// </summary>
		public static void CreateBulletReflectEffects(Frame f, FPVector2 position) {
			if (GetFirstNonNullEffectRegionValue(f, position, r => r.BulletImpactBounceSound.Instance, out var sound))
				CreateSoundEffect(f, sound, position);
		}

		public static void CreateBulletImpactEffects(Frame f, FPVector2 position, FPVector2 normal) {
			// The particle and the decoil face along the wall normal.
			var angle = FPMathUtil.RadAngleFromDirection(normal);
			
			if (GetFirstNonNullEffectRegionValue(f, position, r => r.BulletImpactDestroySound.Instance, out SoundEffect sound))
				CreateSoundEffect(f, sound, position);
			
			if (GetFirstNonNullEffectRegionValue(f, position, r => r.BulletImpactDestroyEffect.Instance, out ParticleEffect effect))
				CreateParticleEffect(f, effect, position, angle);
			
			if (GetFirstNonNullEffectRegionValue(f, position, r => r.Decoil.Instance, out DecoilEffect decoilEffect))
				CreateDecoilEffect(f, decoilEffect, position, angle);
		}

		public static void CreatePlayerStepEffects(Frame f, FPVector2 position) {
			if (GetFirstNonNullEffectRegionValue(f, position, r => r.FootStepSound.Instance, out SoundEffect sound))
				CreateSoundEffect(f, sound, position);
			
			if (GetFirstNonNullEffectRegionValue(f, position, r => r.FootStepEffect.Instance, out ParticleEffect effect))
				CreateParticleEffect(f, effect, position);
		}

		public static void CreatePlayerLandEffects(Frame f, FPVector2 position) {
			if (GetFirstNonNullEffectRegionValue(f, position, r => r.LangingSound.Instance, out SoundEffect sound))
				CreateSoundEffect(f, sound, position);
			
			if (GetFirstNonNullEffectRegionValue(f, position, r => r.LandingEffect.Instance, out ParticleEffect effect))
				CreateParticleEffect(f, effect, position);
		}

		public static void CreatePlayerJumpEffects(Frame f, FPVector2 position) {
			if (GetFirstNonNullEffectRegionValue(f, position, r => r.JumpSound.Instance, out SoundEffect sound))
				CreateSoundEffect(f, sound, position);
		}

		/// <summary>
		/// Each effect part is looked up on its own, so a sound and a particle may come from
		/// different regions.
		/// </summary>
		public static bool GetFirstNonNullEffectRegionValue<T>(Frame f, FPVector2 position, System.Func<EffectRegionSetting, T> valueGetter, out T result)
			where T : class{
			
			var level = f.Map.UserAsset.Instance as LevelData;
			var regions = level.EffectRegions;
			
			return GetFirstNonNullEffectRegionValue(regions, position, valueGetter, out result);
		}

		public static bool GetFirstNonNullEffectRegionValue<T>(EffectRegion[] regions, FPVector2 position, System.Func<EffectRegionSetting, T> valueGetter, out T result)
			where T : class {
			
			// Regions are tried in array order, so an earlier region wins where regions overlap; a
			// containing region without a value for this getter lets later ones answer.
			for (int i = 0; i < regions.Length; i++) {
				if (regions[i].Position.Contains(position)) {
					result = valueGetter(regions[i].Setting);
					
					if (result != null)
						return true;
				}
			}
			
			// Outside every region, or when no containing region sets the value, the default
			// region decides; its value may be null, and then false is returned.
			result = valueGetter(GameSettings.Instance.DefaultEffectRegion.Setting);
			
			return result != null;
		}
	}
}
