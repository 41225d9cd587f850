/*
 * Pressing L loads sceneName additively; on the next Update its contents are merged into a new
 * scene named after a counter, so each load gets its own container. Pressing U unloads sceneName
 * asynchronously. OnGUI lists the active scene and every loaded scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadingTest : MonoBehaviour
{
  public string sceneName;
  int  totalSceneLoaded = 0;
  bool sceneLoading     = false;

  void Update()
  {
    // This runs on the frame after L is pressed, because an additive LoadScene only completes in
    // the next frame. MergeScenes then moves the loaded scene into "0", "1", and so on.
    if (sceneLoading)
    {
      var source = SceneManager.GetSceneByName(sceneName);
      SceneManager.CreateScene(totalSceneLoaded.ToString());
      var target = SceneManager.GetSceneByName(totalSceneLoaded.ToString());
      SceneManager.MergeScenes(source, target);
      totalSceneLoaded++;
      sceneLoading = false;
    }

    if (Input.GetKeyDown(KeyCode.L))
    {
      SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
      sceneLoading = true;
    }

    if (Input.GetKeyDown(KeyCode.U))
    {
      SceneManager.UnloadSceneAsync(sceneName);
    }
  }

  private void OnGUI()
  {
    Rect rect = new Rect(20, 20, 400, 20);
    DisplayScene(rect, SceneManager.GetActiveScene());
    rect.y += 30;

    GUI.Label(rect, "LoadedScenes");
    for(int i=0, c = SceneManager.sceneCount; i < c; ++i)
    {
      rect.y += 20;
      DisplayScene(rect, SceneManager.GetSceneAt(i));  
    }
  }

  private void DisplayScene(Rect position, Scene scene)
  {
    GUI.Label(position, "name:" + scene.name + " index: " + scene.buildIndex);
  }
}
