/*
 * Marker attribute with no data, so only its presence matters.
 */
using UnityEngine;

public class DisableAttribute : PropertyAttribute
{
    public DisableAttribute() { }
}
