/*
 * Per-color skin asset holding its colors, its bullet and icicle sprites, a ready banner with a
 * text angle, and a pipe object.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable]
public class ColorSkin : ScriptableObject {
  public Color Color;
  public Color DarkColor;

  /// <summary>
  /// PreviewField shows a thumbnail of the sprite in the Odin inspector.
  /// </summary>
  [PreviewField]
  public Sprite Bullet;
  [PreviewField]
  public Sprite BrokenBullet;

  public Sprite Icicle;
  public Sprite[] BrokenIciclePieces;

  public Sprite ReadyBanner;
  public float ReadyBannerTextAngle;

  public GameObject Pipe;
}
