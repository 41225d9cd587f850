/*
 * Renders a camera into a RenderTexture and copies its pixels into a Texture2D, then encodes PNG
 * or JPEG bytes. GetScreenshotTexture is the shared step: the one-shot path allocates both
 * textures and destroys them afterwards, while the ref overload lets callers keep and reuse
 * textures, which are created or resized only when missing or the wrong size.
 */
using System;
using System.IO;
using UnityEngine;

public class ScreenshotUtil {

  public static byte[] GetPNGEncodedScreenshot(int width , int height, Camera camera) {
    var texture = new Texture2D(width, height, TextureFormat.RGB24, false);
    var rt = new RenderTexture(width, height, 24);
    // The freshly made textures already match width and height, so nothing is recreated or resized
    // inside.
    GetScreenshotTexture(ref texture, ref rt, width, height, camera);
    var bytes = texture.EncodeToPNG();
    // Play mode uses deferred Destroy; outside play mode DestroyImmediate is needed because
    // Destroy is not allowed there.
    if (Application.isPlaying) {
      MonoBehaviour.Destroy(rt);
      MonoBehaviour.Destroy(texture);
      return bytes;
    }
    MonoBehaviour.DestroyImmediate(rt);
    MonoBehaviour.DestroyImmediate(texture);
    return bytes;
  }

  public static void GetScreenshotTexture(ref Texture2D screenshotTexture, ref RenderTexture renderTexture, int width, int height, Camera camera) {
    if (screenshotTexture == null) {
      screenshotTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
    }

    if (renderTexture == null) {
      renderTexture = new RenderTexture(width, height, 24);
    }

    if (renderTexture.width != width || renderTexture.height != height) {
      renderTexture.width = width;
      renderTexture.height = height;
    }

    if (screenshotTexture.width != width || screenshotTexture.height != height) {
      screenshotTexture.Resize(width, height);
    }
    
    var oldTex = camera.targetTexture;
    var oldActive = RenderTexture.active;

    camera.targetTexture = renderTexture;
    camera.Render();
    // ReadPixels copies from RenderTexture.active, so the rendered target must be made active
    // first.
    RenderTexture.active = renderTexture;
    screenshotTexture.ReadPixels(new Rect(0, 0, screenshotTexture.width, screenshotTexture.height), 0, 0);

    // Restoring both lets the camera and later rendering continue as before.
    camera.targetTexture = oldTex;
    RenderTexture.active = oldActive;
  }
  
  public static void TakeScreenshot(string path, int width, int height, Camera camera) {
    var bytes = GetPNGEncodedScreenshot(width, height, camera);
    File.WriteAllBytes(path, bytes);
    Debug.LogFormat("Screenshot {0}:{1} at {2}", width, height, path);
  }

  public static void TakeScreenshot(string path, ref Texture2D screenshotTexture, ref RenderTexture renderTexture, int width, int height, Camera camera, ImageType type, int jpgQuality = 75) {
    if (string.IsNullOrEmpty(path))
      return;

    string directory = Path.GetDirectoryName(path);
    // A missing directory skips the capture silently, without throwing; a bare file name goes to the
    // working directory.
    if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
      return;

    GetScreenshotTexture(ref screenshotTexture, ref renderTexture, width, height, camera);
    
    byte[] bytes;
    // An unknown type throws before anything is written, so the file appears only after encoding
    // succeeds.
    if (type == ImageType.PNG) {
      bytes = screenshotTexture.EncodeToPNG();
    }
    else if (type == ImageType.JPEG) {
      bytes = screenshotTexture.EncodeToJPG(jpgQuality);
    }
    else {
      throw new ArgumentOutOfRangeException(nameof(type), type, null);
    }
    
    File.WriteAllBytes(path, bytes);
  }
}
