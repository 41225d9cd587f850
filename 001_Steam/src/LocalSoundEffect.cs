/*
 * Local data for the slow motion sound effect entity: an audio source and its default pitch.
 */
using Quantum;
using UnityEngine;

[LocalComponent(type: EntityTypes.SlowmotionSoundEffect, generateInitializer: true)]
public class LocalSoundEffect
{
  public AudioSource Source;
  public float DefaultPitch;
}
