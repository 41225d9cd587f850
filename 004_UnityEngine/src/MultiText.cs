/*
 * Wraps a text label behind one interface, whether it is a legacy UI Text or a TextMeshPro text,
 * along with an optional background text and two localizers. Every accessor prefers UGUIText and
 * falls back to TMPText. The plain properties throw NullReferenceException when neither is set,
 * while the Try methods return false or null instead. Because this is a struct, copies share the
 * same component references, so writes through a copy reach the same objects.
 */
using System;
using I2.Loc;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[InlineProperty]
public struct MultiText {
  [HorizontalGroup("Text")]
  [LabelWidth(35)]    [LabelText("Text")]
  public Text UGUIText;
  [HorizontalGroup("Text")]
  [HideLabel]
  public TextMeshProUGUI TMPText;
  [HorizontalGroup("Background")]  [LabelWidth(35)]    [LabelText("Root")]
  public GameObject Root;
  [HorizontalGroup("Background")] [LabelWidth(80)] [LabelText("Background")]
  public TextMeshProUGUI TMPBackground;
  [HorizontalGroup("Localize")]  [LabelWidth(35)]    [LabelText("Text")]
  public Localize LocalizeText;
  [HorizontalGroup("Localize")] [LabelWidth(80)] [LabelText("Background")]
  public Localize LocalizeBackground;
  
  /// <summary>
  /// Reads and writes only the main text, never TMPBackground.
  /// </summary>
  public Color Color {
    get {
      if (UGUIText != null) {
        return UGUIText.color;
      }
      if (TMPText != null) {
        return TMPText.color;
      }

      throw new NullReferenceException();
    }
    set {
      if (UGUIText != null) {
        UGUIText.color = value;
        return;
      }

      if (TMPText != null) {
        TMPText.color = value;
        return;
      }
      
      throw new NullReferenceException();
    }
  }
  public string Text {
    get {
      if (UGUIText != null) {
        return UGUIText.text;
      }
      if (TMPText != null) {
        return TMPText.text;
      }
      
      throw new NullReferenceException();
    }
    set {
      // The background is written before the null check, so it is updated even when the setter
      // then throws.
      if (TMPBackground != null) {
        TMPBackground.text = value;
      }
      
      if (UGUIText != null) {
        UGUIText.text = value;
        return;
      }

      if (TMPText != null) {
        TMPText.text = value;
        return;
      }
      
      throw new NullReferenceException();
    }
  }
  public string Term {
    // Sets whichever localizers exist; with none set, it does nothing.
    set {
      if (LocalizeText != null) {
        LocalizeText.Term = value;
      }

      if (LocalizeBackground != null) {
        LocalizeBackground.Term = value;
      }
    }
  }
  public RectTransform RectTransform {
    get {
      if (UGUIText != null) {
        return UGUIText.rectTransform;
      }
      if (TMPText != null) {
        return TMPText.rectTransform;
      }
      
      throw new NullReferenceException();
    }
  }

  /// <summary>
  /// transform is left unchanged when false is returned.
  /// </summary>
  public bool TryGetRectTransform(ref RectTransform transform) {
    if (UGUIText != null) {
      transform = UGUIText.rectTransform;
    }
    else if (TMPText != null) {
      transform = TMPText.rectTransform;
    }
    else {
      return false;
    }

    return true;
  }
  public RectTransform TryGetRectTransform() {
    if (UGUIText != null) {
      return UGUIText.rectTransform;
    }
    else if (TMPText != null) {
      return TMPText.rectTransform;
    }
    else {
      return null;
    }
  }
  public bool TrySetColor(Color color) {
    if (UGUIText != null) {
      UGUIText.color = color;
    } else if (TMPText != null) {
      TMPText.color = color;
    } else {
      return false;
    }

    return true;
  }
  public bool TrySetText(string text) {
    // As in the Text setter, the background copy is written even when false is returned.
    if (TMPBackground != null) {
      TMPBackground.text = text;
    }
    
    if (UGUIText != null) {
      UGUIText.text = text;
    } else if (TMPText != null) {
      TMPText.text = text;
    } else {
      return false;
    }

    return true;
  }

  /// <summary>
  /// Only the two main text fields count; Root and the background are ignored.
  /// </summary>
  public bool IsNull() {
    return UGUIText == null && TMPText == null;
  }

  public bool IsNotNull() {
    return UGUIText != null || TMPText != null;
  }
}
