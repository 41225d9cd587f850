/*
 * Component lookups across scenes: the first checks only root GameObjects of one scene and returns
 * the first match or null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneUtil {
  public static T GetComponentInRoot<T>(this Scene scene) where T : Component {
    var component = default(T);
    foreach (var root in scene.GetRootGameObjects()) {
      component = root.GetComponent<T>();
      if (component != null)
        return component;
    }

    return default;
  }

  public static List<T> FindObjectsOfTypeIncludingInactive<T>() {
    var refs = new List<T>();
    var numScenes = SceneManager.sceneCount;
    for (var idxScene = 0; idxScene < numScenes; idxScene++) {
      var scene = SceneManager.GetSceneAt(idxScene);
      var roots = scene.GetRootGameObjects();

      foreach (var root in roots) {
        // Passing true includes inactive objects, so every loaded scene's full hierarchies are
        // gathered.
        refs.AddRange(root.GetComponentsInChildren<T>(true));
      }

    }

    return refs;
  }
}
