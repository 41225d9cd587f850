/*
 * Sizes and positions the attached UI Image's RectTransform from where its sprite sits inside a
 * canvas of StandaloneResolution size. That canvas is mapped onto an area of WidthHeight size
 * around Position. It runs on Awake, or from the editor buttons for one instance or for every
 * loaded instance.
 */
using System;
using TMPro;
using I2.Loc;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class ImagePlacement : MonoBehaviour {
  [FormerlySerializedAs("OriginalResolution")] public Vector2 SwitchResolution;

  public Vector2 Position;
  public Vector2 WidthHeight;
  
  [Button("Update")]
  private void UpdateValues() {
    var image = GetComponent<Image>();
    
    if (image != null) {
      PlaceAccordingToSprite(image.sprite);
      return;
    }
  }

  [Button("Update All")]
  private void UpdateAll() {
    var instances = UnityEngine.Object.FindObjectsOfType<ImagePlacement>();

    foreach (var instance in instances) {
      instance.UpdateValues();
    }
  }

  private void PlaceAccordingToSprite(Sprite sprite) {
    if (sprite != null) {
      var transform = (RectTransform) base.transform;
      var screen    = StandaloneResolution;

      var halfScreen   = screen / 2;
      // With an 8192 screen, a sprite centred at x 5096 and a WidthHeight.x of 1920 give
      // offsetPixels.x -1000 and offsetScaled.x about -234, so the anchor moves 234 to the right
      // of Position.
      var offsetPixels = halfScreen - sprite.rect.center;
      var offsetScaled = new Vector2() {
        x = (offsetPixels.x / screen.x) * WidthHeight.x,
        y = (offsetPixels.y / screen.y) * WidthHeight.y
      };

      transform.anchoredPosition = Position - offsetScaled;
      transform.sizeDelta =
        new Vector2 {x = (sprite.rect.size.x / screen.x) * WidthHeight.x, y = (sprite.rect.size.y / screen.y) * WidthHeight.y};
    }
  }

  void Awake() {
    UpdateValues();
  }

  public Vector2 StandaloneResolution = new Vector2(8192, 8192);
}
