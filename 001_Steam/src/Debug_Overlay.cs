/*
 * MonoBehaviour holding debug overlay settings: a visibility toggle, background and text colors,
 * and constants for line height, indent and column spacing.
 */
using UnityEngine;
using Quantum;

public class Debug_Overlay : MonoBehaviour
{
  public bool ShowDebug;
  public Color BackGroundColor;
  public Color TextColor;

  public const  float LINE_HEIGHT = 20;
  public const float INDENT = 20;
  public const float COLLOM_SPACE = 40;
  public const int ERROR_LINE_NUMBER = 3;
}
