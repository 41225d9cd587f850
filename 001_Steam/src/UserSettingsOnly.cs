using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// At Awake, destroys either its game object or only itself, depending on the chosen UserSettings
/// bool flags.
/// </summary>
public class UserSettingsOnly : MonoBehaviour
{
  /// <summary>
  /// When true, the gameobject will be removed, when any of the UserSettings is set, otherwise the gameObject is removed when none of them is set
  /// </summary>
  public bool RemoveWhenSettingsSet = false;
  
  /// <summary>
  /// List of UserSettings; if any of them is set and RemoveWhenSettingsSet is true the gameobject is removed,
  /// otherwise the gameobject is removed when none of them is set and RemoveWhenSettingsSet is false
  /// </summary>
  [ValueDropdown("GetUserSettings")]
  public string[] UserSettings;

  public void Awake()
  {
    Init();
  }

  public void Init()
  {
    if(ShouldBeRemoved())
    {
      Destroy(gameObject);
    } else
    {
      // If we don't remove the gameobject, we can remove self script.
      Destroy(this);
    }
  }

  public static string[] GetUserSettings()
  {
    // Lists every static bool field, including file-backed ones such as FullScreen.
    return ReflectionUtil.GetStaticFieldsOfType(typeof(UserSettings), typeof(bool)).Select((f) => { return f.Name; }).ToArray();
  }

  public bool ShouldBeRemoved()
  {
    bool setting = false;

    for(int i = 0; i < UserSettings.Length; i++)
    {
      setting |= ReflectionUtil.GetStaticFieldValue<bool>(typeof(UserSettings), UserSettings[i]);
    }

    // An empty list gives false, so the object is removed only when RemoveWhenSettingsSet is
    // false.
    return setting == RemoveWhenSettingsSet;
  }
}
