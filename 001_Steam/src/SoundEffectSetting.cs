/*
 * Asset for one sound effect: clips, volume and pitch ranges that default to 1, a mixer group, and
 * a non-serialized array of last play times.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SoundEffectSetting : ScriptableObject
{
  [System.NonSerialized]
  public float[] ClipLastPlayed;
  public float MinVolume = 1;
  public float MaxVolume = 1;
  public float MinPitch = 1;
  public float MaxPitch = 1;

  [NotNull]
  public List<AudioClip> clips;

  public AudioMixerGroup Group;
}
