// Stands in for Unity's scene manager (UnityEngine.SceneManagement): named scenes that hold the root objects
// created while they were active; no scene files exist here, so a loaded scene starts empty.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly int handle;
        internal Scene(int handle) { this.handle = handle; }
        public string name => handle > 0 && handle <= SceneManager.names.Count ? SceneManager.names[handle - 1] : null;
        /// <summary>
        /// Scenes made by CreateScene also get an index here, where Unity gives them -1.
        /// </summary>
        public int buildIndex => handle - 1;
        public bool IsValid() => handle > 0;
        public GameObject[] GetRootGameObjects()
        {
            var roots = new List<GameObject>();
            foreach (var go in GameObject.all) if (go.sceneHandle == handle && go.transform.parent == null) roots.Add(go);
            return roots.ToArray();
        }
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress = 1;
    }

    public static class SceneManager
    {
        internal static readonly List<string> names = new List<string> { "Main" };
        internal static readonly List<int> loaded = new List<int> { 1 };
        internal static int activeHandle = 1;

        public static int sceneCount => loaded.Count;
        public static Scene GetSceneAt(int index) => new Scene(loaded[index]);
        public static Scene GetActiveScene() => new Scene(activeHandle);
        public static Scene GetSceneByName(string name)
        {
            foreach (var h in loaded) if (names[h - 1] == name) return new Scene(h);
            return default;
        }
        public static Scene CreateScene(string name)
        {
            names.Add(name);
            loaded.Add(names.Count);
            return new Scene(names.Count);
        }
        public static void MergeScenes(Scene source, Scene destination)
        {
            foreach (var go in source.GetRootGameObjects()) go.sceneHandle = destination.handle;
            loaded.Remove(source.handle);
        }
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var h in loaded.ToArray())
                {
                    foreach (var go in new Scene(h).GetRootGameObjects()) Object.Destroy(go);
                    loaded.Remove(h);
                }
            activeHandle = mode == LoadSceneMode.Single ? CreateScene(name).handle : activeHandle;
            if (mode == LoadSceneMode.Additive) CreateScene(name);
        }
        /// <summary>
        /// Unloading finishes at once, before the operation is returned, unlike Unity's
        /// asynchronous unload.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            foreach (var go in scene.GetRootGameObjects()) Object.Destroy(go);
            loaded.Remove(scene.handle);
            return new AsyncOperation();
        }
        public static AsyncOperation UnloadSceneAsync(string name) => UnloadSceneAsync(GetSceneByName(name));
    }
}
