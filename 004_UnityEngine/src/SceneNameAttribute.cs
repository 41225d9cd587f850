/*
 * Attribute carrying three settings for a scene-name field, all optional in the constructor and
 * defaulting to index 0, false and false.
 */
using UnityEngine;

public class SceneNameAttribute : PropertyAttribute
{
    public bool IncludeDisabledScenes;
    public int DefaultIndex;
    public bool StoreFullPath;

    public SceneNameAttribute(int defaultIndex = 0, bool includeDisabledScenes = false, bool storeFullPath = false)
    {
        DefaultIndex = defaultIndex;
        IncludeDisabledScenes = includeDisabledScenes;
        StoreFullPath = storeFullPath;
    }
}
