/*
 * Music asset made of layered clips with a loop flag and a volume that defaults to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class MusicTrack : ScriptableObject {
  public AudioClip[] Layers;
  public bool Loop;
  public float Volume = 1f;
}
