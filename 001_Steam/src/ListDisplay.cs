/*
 * Shows Odin inspector attributes: a list of floats with a 0 to 1 range, and a single string and a
 * string list whose dropdown choices come from the static Values array.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class ListDisplay : MonoBehaviour
{
  [PropertyRange(0, 1)]
  public List<float> Ranges;
  
  public static string[] Values = new[] { "House", "Street", "Tree" };
  public static List<string>[] ValueLists = new[]
  {
    new List<string>()
    {
      "1", "2", "3"
    },
    new List<string>()
    {
      "House", "Street", "Tree"
    },
    new List<string>()
    {
      "Red", "Blue", "White"
    }
  };
  
  [ValueDropdown(nameof(Values))]
  public string              SingleValueDropDown;
  
  [ValueDropdown(nameof(Values))]
  public List<string>        ValueDropdowns;
}
