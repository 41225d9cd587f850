/*
 * Builds a localized "difficulty unlocked" message from two translations, colors the inserted
 * difficulty name with a rich-text tag and shows it in a TextMeshPro field. Awake first
 * initializes a LanguageSettings from the scene, if one exists.
 */
using I2.Loc;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;

public class ArabicTest : MonoBehaviour
{
  public TextMeshProUGUI Text;
  public bool FixFirstRTL = true;
  public bool FixeSecondRTL = true;

  public void Awake()
  {
    LanguageSettings languageSetting = FindObjectOfType<LanguageSettings>();
    if (languageSetting != null)
    {
      languageSetting.Init();
    }
  }

  public void Update()
  {

  }

  [Button]
  public void SetText()
  {

    string key = "Menu/Medium";

    // The && markers surround the translated difficulty so the two ReplaceFirst calls below can
    // turn them into opening and closing color tags.
    string unlockedDifficulty = "\r\n &&" + I2.Loc.LocalizationManager.GetTranslation(key, FixFirstRTL,0, true, false) + "&&";
    Debug.Log("FirstUnlockDifficulty " + unlockedDifficulty);

    string textValue = LocalizationManager.GetTranslation("Menu/DifficultyUnlocked", (string a) => unlockedDifficulty, FixeSecondRTL, 0, true, false);
    // Highlight difficulty with text color
    textValue = StringUtil.ReplaceFirst(textValue, "&&", "<color=#DD6BA1>");
    // Order matters: the first remaining && becomes the opening tag, then the second one becomes
    // the closing tag.
    textValue = StringUtil.ReplaceFirst(textValue, "&&", "</color>");
    Text.text = textValue;

    Debug.Log("Total text " + textValue);
  }
}
