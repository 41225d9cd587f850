using System;

public static class SoundUtil
{
  /// <summary>
  /// Converts a linear volume (0 to 1) to the mixer's decibels; silence is the mixer's floor of
  /// -80 dB.
  /// </summary>
  public static float LinearToDecibel(float linear)
  {
    return linear > 0.0001f ? 20f * (float)Math.Log10(linear) : -80f;
  }

  /// <summary>
  /// Plays one of the sound's clips, picked at random, at a random volume and pitch within its ranges.
  /// </summary>
  public static void Play(SoundEffectAsset sound, UnityEngine.AudioSource source)
  {
    source.clip = sound.Clips[UnityEngine.Random.Range(0, sound.Clips.Length)];
    source.outputAudioMixerGroup = sound.Group;
    source.volume = UnityEngine.Random.Range(sound.MinVolume, sound.MaxVolume);
    source.pitch = UnityEngine.Random.Range(sound.MinPitch, sound.MaxPitch);
    source.Play();
  }
}
