using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One player's line on the end screen, with the heads of the players it killed.
/// </summary>
public class EndScore : MonoBehaviour
{
  public Image[] KilledHeads;
  public LayoutElement LeftSide;
  public int KillHeadsDisplayed;
}
