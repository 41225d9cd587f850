/*
 * Converts a Unity 2D collider's world-space bounds into a fixed-point FPBounds2D, copying center
 * and extents.
 */
using Quantum;
using UnityEngine;
using Collider2D = UnityEngine.Collider2D;

public static class FPBounds2DExtensions {
    public static FPBounds2D ToBounds2D(this Collider2D collider) {
        var bounds = collider.bounds;
        return new FPBounds2D {
            Center = bounds.center.ToFPVector2(),
            Extents = bounds.extents.ToFPVector2(),
        };
    }
}
