/*
 * Asset holding a list of colors for wall types.
 */
using System.Collections.Generic;
using UnityEngine;

public class WallTypeColors : ScriptableObject
{
    public List<Color> Colors;
}
