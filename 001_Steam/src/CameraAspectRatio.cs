/*
 * Keeps the camera at a 16:9 viewport and publishes a UI scale factor. Taller windows get
 * letterbox bars and wider ones get pillarbox bars. Awake caches the camera and rescales it, and
 * Update rescales only after the screen size changes. OnPreCull first clears the whole screen to
 * black so the bars stay black.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Camera))]
public class CameraAspectRatio : MonoBehaviour
{
  private int _screenSizeX = -1;
  private int _screenSizeY = -1;
  private Camera _camera;
  
  void OnPreCull()
  {
    Rect wp = _camera.rect;
     
    Rect nr = new Rect(0, 0, 1, 1);
     
    _camera.rect = nr;
    GL.Clear(true, true, Color.black);
     
    _camera.rect = wp;
  }

  void Awake()
  {
    _camera = GetComponent<Camera>();
    RescaleCamera();
  }
 
  void Update() 
  {
    RescaleCamera();
  }
 
  private void RescaleCamera()
  {
    if (Screen.width == _screenSizeX && Screen.height == _screenSizeY)
    {
      return;
    }

    float targetaspect = 16.0f / 9.0f;
    float windowaspect = (float)Screen.width / (float)Screen.height;
    float scaleheight = windowaspect / targetaspect;
    
    float scaleFactor;
    if (scaleheight < 1) {
      Rect rect = _camera.rect;
 
      rect.width = 1;
      rect.height = scaleheight;
      rect.x = 0;
      rect.y = (1 - scaleheight) / 2.0f;
      // For example, a 1280x1024 window gives windowaspect 1.25 and scaleheight of about 0.703, so
      // the viewport is 0.703 high starting at y 0.148, and the scale factor is 1024*0.703/450,
      // about 1.6.
      scaleFactor = Screen.height * scaleheight / (800f / targetaspect);
      _camera.rect = rect;
    } else { // add pillarbox
      float scalewidth = 1.0f / scaleheight;
      
      Rect rect = _camera.rect;
 
      rect.width = scalewidth;
      rect.height = 1;
      rect.x = (1 - scalewidth)/2.0f;
      rect.y = 0;
      scaleFactor = Screen.width * scalewidth / 800f;
      _camera.rect = rect;
    }
    
    OwnCanvasScaler.GlobalScaleFactor = scaleFactor;
    _screenSizeX = Screen.width;
    _screenSizeY = Screen.height;
  }
}
