/*
 * Marker attribute with no data, so only its presence matters.
 */
using UnityEngine;
public class LayerAttribute : PropertyAttribute
{
    public LayerAttribute() { }
}
