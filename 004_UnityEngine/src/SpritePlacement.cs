/*
 * Places a SpriteRenderer's sprite, or a SpriteMask's sprite when there is no renderer, so that
 * the sprite's location inside a sheet of StandaloneResolution size becomes a local offset from
 * Position. It runs on Awake, on every inspector edit and from the editor buttons.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

public class SpritePlacement : MonoBehaviour {
  [FormerlySerializedAs("OriginalResolution")] public Vector2 SwitchResolution;

  public Vector2 Position;
  public Vector2 Scale;
  
  
  
  [Button("Update")]
  private void UpdateValues() {
    var spriteRenderer = GetComponent<SpriteRenderer>();
    
    if (spriteRenderer != null) {
      PlaceAccordingToSprite(spriteRenderer.sprite);
      return;
    }

    var spriteMask = GetComponent<SpriteMask>();
    
    if (spriteMask != null) {
      PlaceAccordingToSprite(spriteMask.sprite);
      return;
    }
  }

  void PlaceAccordingToSprite(Sprite sprite) {
    if (sprite != null) {
      var screen = StandaloneResolution;
      var halfScreen = screen / 2;
      // Centre minus half-screen, then converted to units: a centre x of 4196 on an 8192 sheet,
      // with 100 pixels per unit and a Scale of 1, gives an offset of 1 to the right.
      var offset = sprite.rect.center - halfScreen;
      offset /= sprite.pixelsPerUnit;
      offset = Vector2.Scale(offset, Scale);
      
      transform.localPosition = Position + offset;
      transform.localScale = Scale;
    }
  }

  void Awake() {
    UpdateValues();
  }

  void OnValidate() {
    Awake();
  }

  [Button("Update All")]
  private void UpdateAll() {
    var instances = UnityEngine.Object.FindObjectsOfType<SpritePlacement>();

    foreach (var instance in instances) {
      instance.UpdateValues();
    }
  }

  public Vector2 StandaloneResolution = new Vector2(8192, 8192);
}
