/*
 * Two buttons set the text to Value1 or Value2. Each then flips richText off and back on, which
 * leaves its value unchanged but assigns it twice after the text changes.
 */
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;

public class TextMeshProNewLineTest : MonoBehaviour
{
  public TextMeshProUGUI TextMeshPro;
  public string          Value1;
  public string          Value2;

  [Button]
  public void SetValue1()
  {
    TextMeshPro.text = Value1;
    var v = TextMeshPro.richText;
    TextMeshPro.richText = !v;
    TextMeshPro.richText = v;
  }
  
  [Button]
  public void SetValue2()
  {
    TextMeshPro.text = Value2;
    var v = TextMeshPro.richText;
    TextMeshPro.richText = !v;
    TextMeshPro.richText = v;
  }
}
