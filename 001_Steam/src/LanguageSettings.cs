using UnityEngine;

/// <summary>
/// Puts the saved language into effect for the localization.
/// </summary>
public class LanguageSettings : MonoBehaviour
{
  public void Init()
  {
    UserSettings.ApplyLanguageSettings();
  }
}
