using System;
using UnityEngine;

namespace Quantum 
{
    /// <summary>
    /// Represents an axis-aligned bounding box in 2D space.
    /// </summary>
    [Serializable]
    public struct Bounds2D
    {
        /// <summary>
        /// The center of the box.
        /// </summary>
        public Vector2 Center;

        /// <summary>
        /// The extents of the box. This is always half of the <see cref="Size"/>.
        /// </summary>
        public Vector2 Extents;

        /// <summary>
        /// Get or set the size of the box.
        /// </summary>
        public Vector2 Size
        {
            get
            {
                return Extents * 2;
            }
            set
            {
                // Extents hold half the size, so Size (4, 2) stores Extents (2, 1). The center
                // does not move.
                Extents = value * 0.5f;
            }
        }

        /// <summary>
        /// Get or set the minimum extent of the box. This is where all axes are at the bottom.
        /// </summary>
        public Vector2 Min
        {
            get
            {
                return Center - Extents;
            }
            set
            {
                // Keeps the current Max, so setting Min past Max leaves negative extents.
                SetMinMax(value, Max);
            }
        }

        /// <summary>
        /// Get or set the maximum extent of the box. This is where all axes are at the top.
        /// </summary>
        public Vector2 Max
        {
            get
            {
                return Center + Extents;
            }
            set
            {
                // Keeps the current Min. Center moves too, because both values are rebuilt from
                // the two corners.
                SetMinMax(Min, value);
            }
        }

        /// <summary>
        /// Constructs a new bounding box with the given center and size.
        /// </summary>
        /// <param name="center"></param>
        /// <param name="size"></param>
        public Bounds2D(Vector2 center, Vector2 size)
        {
            Center = center;
            Extents = size * 0.5f;
        }

        /// <summary>
        /// Construct a new bounding box from a unity axis aligned bounding box.
        /// </summary>
        /// <param name="bounds">The unity bouding box.</param>
        public Bounds2D(Bounds bounds)
        {
            // The implicit Vector3 to Vector2 conversion drops z from both center and extents.
            Center = bounds.center;
            Extents = bounds.extents;
        }

        /// <summary>
        /// Construct a new bounding box from the bounding box of a unity 2d collider.
        /// </summary>
        /// <param name="collider"></param>
        public Bounds2D(UnityEngine.Collider2D collider)
        {
            // Uses the collider's world-space bounds, with z dropped.
            var bounds = collider.bounds;
            Center = bounds.center;
            Extents = bounds.extents;
        }

        /// <summary>
        /// Constructs a new bounding box from a unity transform. The bounding box matches the transform.
        /// </summary>
        /// <param name="transform">The transform to match with the bounding box.</param>
        public Bounds2D(Transform transform)
        {
            Center = transform.position;
            // localScale is taken as the extents without halving, so scale (1, 1) yields a 2 by 2
            // box. Parent scale and rotation are ignored.
            Extents = transform.localScale;
        }

        /// <summary>
        /// Constructs a new bounding box from a unity rect transform. The bounds bounding box is based on the world position coordinates of the rect.
        /// </summary>
        /// <param name="transform"></param>
        public Bounds2D(RectTransform transform)
        {
            // Starts as a zero-size box on the first corner and grows over the other three. A
            // rotated rect therefore yields the axis-aligned box around its corners, with z
            // dropped.
            transform.GetWorldCorners(_tmpWorldCorners);
            Center = _tmpWorldCorners[0];
            Extents = Vector3.zero;
            for (var i = 1; i < 4; i++)
            {
                Encapsulate(_tmpWorldCorners[i]);
            }
        }

        /// <summary>
        /// Check if a given point is inside the box.
        /// </summary>
        /// <param name="point">The point to check if it is inside the box.</param>
        /// <returns>True if the box contains the point; false otherwise.</returns>
        public bool Contains(Vector2 point)
        {
            // All edges are inclusive, so a point exactly on the border counts as inside.
            return Center.x + Extents.x >= point.x && Center.y + Extents.y >= point.y &&
                   Center.x - Extents.x <= point.x && Center.y - Extents.y <= point.y;
        }

        /// <summary>
        /// Calculates a hash that is based on the center of the box and its extents.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Shifting the extents hash keeps a box whose center equals its extents from hashing
            // to zero.
            return Center.GetHashCode() ^ (Extents.GetHashCode() << 2);
        }

        /// <summary>
        /// Check if the other object is an equal bounding box.
        /// </summary>
        /// <param name="other">Some other object.</param>
        /// <returns>True if that object is a box and equal to this one; false otherwise.</returns>
        public override bool Equals(object other)
        {
            if (!(other is Bounds2D)) return false;
            Bounds2D rhs = (Bounds2D)other;
            // Compares components exactly. The == operator below uses Unity's tolerant Vector2
            // equality, so nearly equal boxes can be == yet not Equals.
            return Center.Equals(rhs.Center) && Extents.Equals(rhs.Extents);
        }

        /// <summary>
        /// Checks if two bounding boxes are equal to each other.
        /// Checks if the center and all extends are equal with == .
        /// </summary>
        /// <param name="lhs">Some box.</param>
        /// <param name="rhs">Another box.</param>
        /// <returns>True if both boxes are equal; false otherwise.</returns>
        public static bool operator ==(Bounds2D lhs, Bounds2D rhs)
        {
            return lhs.Center == rhs.Center && lhs.Extents == rhs.Extents;
        }

        /// <summary>
        /// Checks if two bounding boxs are not equal to each other.
        /// </summary>
        /// <param name="lhs">Some box.</param>
        /// <param name="rhs">Another box.</param>
        /// <returns>True if both boxes are noet equal to each other; false otherwise.</returns>
        public static bool operator !=(Bounds2D lhs, Bounds2D rhs)
        {
            return !(lhs == rhs);
        }
        
        /// <summary>
        /// Adds an offset to the b.
        /// </summary>
        /// <param name="bounds">The box the offset gets added to.</param>
        /// <param name="offset">The offset added to the box.</param>
        /// <returns>A new box that is moved by the given offset.</returns>
        public static Bounds2D operator +(Bounds2D bounds, Vector2 offset)
        {
            // Bounds2D is a struct, so this copy leaves the operand untouched and only the center
            // moves.
            Bounds2D res = bounds;
            res.Center += offset;
            return res;
        }

        /// <summary>
        /// Sets the box to spawn between the two given extremes. This can be used to define the smallest and largest extreme.
        /// </summary>
        /// <param name="min">The vector from which both extends to the center are positive.</param>
        /// <param name="max">The vector from which both extends to the center are negative.</param>
        public void SetMinMax(Vector2 min, Vector2 max)
        {
            // Example: min (0, 0) and max (4, 2) give extents (2, 1) and center (2, 1). Nothing
            // orders the inputs, so a min above max yields negative extents.
            Extents = (max - min) * 0.5f;
            Center = min + Extents;
        }

        /// <summary>
        /// Expands the box to encapsulate a given point in space.
        /// </summary>
        /// <param name="point">The point to be encapsulated by the box.</param>
        public void Encapsulate(Vector2 point)
        {
            // Grows each axis only as far as needed: box 0..2 and point 5 become 0..5, with center
            // 2.5.
            SetMinMax(Vector2.Min(Min, point), Vector2.Max(Max, point));
        }

        /// <summary>
        /// Expands the box to encapsulate a given bounds. The given bounds fit in the box afterwards.
        /// </summary>
        /// <param name="bounds">The box to be encapsulated by this box.</param>
        public void Encapsulate(Bounds2D bounds)
        {
            // Adding the two opposite corners is enough to cover an axis-aligned box.
            Encapsulate(bounds.Center - bounds.Extents);
            Encapsulate(bounds.Center + bounds.Extents);
        }

        /// <summary>
        /// Expands the box by a scalar. The given scalar is added only in positive axis direction.
        /// </summary>
        /// <param name="amount">The scalar to expand the box.</param>
        public void Expand(float amount)
        {
            // The center stays fixed, so each side moves out by half the amount. Expand(2) turns
            // extents (1, 1) into (2, 2).
            amount *= 0.5f;
            Extents += new Vector2(amount, amount);
        }

        /// <summary>
        /// Expands the box by a vector2. The given vector is added per axis in the respective positive direction.
        /// </summary>
        /// <param name="amount">The vector to expand the box.</param>
        public void Expand(Vector2 amount)
        {
            // The same rule applies per axis: (2, 0) widens the box by 2 and keeps its height.
            Extents += amount * 0.5f;
        }

        /// <summary>
        /// Checks if the bounding box intersects with the given bounds.
        /// </summary>
        /// <param name="bounds">The bounding box to test; Using unity style bounding box.</param>
        /// <returns>True if there is a intersection; false otherwise.</returns>
        public bool Intersects(Bounds bounds)
        {
            // Inclusive on both sides, so boxes that only touch count as intersecting. The z range
            // of the Unity bounds is ignored.
            return Min.x <= bounds.max.x && Max.x >= bounds.min.x &&
                Min.y <= bounds.max.y && Max.y >= bounds.min.y;
        }
        
        /// <summary>
        /// Clamps this bounding box to the limits of the given bounding box.
        /// The min and max will be clamped individually for each axis with the given bounding box.
        /// </summary>
        /// <param name="clamp">The bounding box that limits this bounding box.</param>
        public void Clamp(Bounds2D clamp)
        {
            var min = Min;
            var max = Max;
            
            var trueMin = clamp.Min;
            var trueMax = clamp.Max;

            // Each edge is clamped on its own. If the boxes do not overlap on an axis, min ends
            // above max there and the extents turn negative.
            if (min.x < trueMin.x) min.x = trueMin.x;
            if (min.y < trueMin.y) min.y = trueMin.y;
            if (max.x > trueMax.x) max.x = trueMax.x;
            if (max.y > trueMax.y) max.y = trueMax.y;

            SetMinMax(min, max);
        }
        
        /// <summary>
        /// Moves the box to fit into a given max bounds if necessary. This will not adjust the size of the box, only shift the position if necessary.
        /// </summary>
        /// <param name="maxBounds">The box limit the bounding box should be moved into.</param>
        public void MoveIntoBound(Bounds2D maxBounds)
        {
            var min = Min;
            var max = Max;
            
            var trueMin = maxBounds.Min;
            var trueMax = maxBounds.Max;

            // The edges are read once before any move. A box wider than the limit gets both
            // shifts: 0..10 inside 2..6 moves +2 then -4 and ends at -2..8. Size never changes.
            if (min.x < trueMin.x) Center.x += (trueMin.x - min.x);
            if (min.y < trueMin.y) Center.y += (trueMin.y - min.y);
            if (max.x > trueMax.x) Center.x += (trueMax.x - max.x);
            if (max.y > trueMax.y) Center.y += (trueMax.y - max.y);
        }
        
        /// <summary>
        /// Test if this bounding box completely encapsulates the given bounding box.
        /// </summary>
        /// <param name="inclosing">The bounding box that should be encapsulated by this bounding box.</param>
        /// <returns>True if this bounding box is large enough to encapsulate the given bounding box; false otherwise.</returns>
        public bool Encapsulated(Bounds2D inclosing)
        {
            var max = Max;
            var min = Min;
            var trueMax = inclosing.Max;
            var trueMin = inclosing.Min;
            
            // Inclusive, so an identical box counts as encapsulated.
            return max.x >= trueMax.x && max.y >= trueMax.y && min.x <= trueMin.x && min.y <= trueMin.y;
        }

        /// <summary>
        /// Test if this bounding box completely encapsulates the given bounding box.
        /// </summary>
        /// <param name="inclosing">The bounding box that should be encapsulated by this bounding box.</param>
        /// <param name="topOutOfBound">Gets set to true if y dimension is out of bounds.</param>
        /// <param name="sideOutOfBound">Gets set to true if x dimension is out of bounds.</param>
        /// <returns>True if this bounding box is large enough to encapsulate the given bounding box; false otherwise.</returns>
        public bool Encapsulated(Bounds2D inclosing, out bool topOutOfBound, out bool sideOutOfBound)
        {
            var max = Max;
            var min = Min;
            var trueMax = inclosing.Max;
            var trueMin = inclosing.Min;

            // sideOutOfBound covers an overhang on either x edge, and topOutOfBound covers either
            // y edge, not only the top.
            sideOutOfBound = max.x < trueMax.x || min.x > trueMin.x;
            topOutOfBound = max.y < trueMax.y || min.y > trueMin.y;

            return !(topOutOfBound || sideOutOfBound);
        }
        
        
        /// <summary>
        /// Returns a point that is the closest point from the given point, respecting the borders of the box.
        /// </summary>
        /// <param name="point">The point in space.</param>
        /// <returns>The closest point inside from the given point.</returns>
        public Vector2 ClosestPoint(Vector2 point)
        {
            // Each axis is clamped separately. A point inside comes back unchanged, and a point
            // beyond a corner snaps to that corner.
            var result = point;
            
            if (Center.x + Extents.x < point.x)
            {
                result.x = Center.x + Extents.x;
            } else if (Center.x - Extents.x > point.x)
            {
                result.x = Center.x - Extents.x;
            }
            if (Center.y + Extents.y < point.y)
            {
                result.y = Center.y + Extents.y;
            } else if (Center.y - Extents.y > point.y)
            {
                result.y = Center.y - Extents.y;
            }

            return result;
        }

        /// <summary>
        /// Returns the closest point on the surface that is nearby the given point.
        /// If that point is outside the box, it is clamped into the box.
        /// </summary>
        /// <param name="point">The point for which the closest surface point should be found.</param>
        /// <returns>The closest point to the given point on the box surface.</returns>
        public Vector2 ClosestSurfacePoint(Vector2 point)
        {
            var result = point;
            if (Contains(point))
            {
                var xMin = MathUtil.Distance(Min.x, point.x);
                var xMax = MathUtil.Distance(Max.x, point.x);
                var yMin = MathUtil.Distance(Min.y, point.y);
                var yMax = MathUtil.Distance(Max.y, point.y);

                // An inside point moves to one edge on one axis only. Strict comparisons send ties
                // to later branches, so a point equally far from all four edges ends on Max.y.
                if (xMin < xMax && xMin < yMin && xMin < yMax)
                {
                    result.x = Min.x;
                }
                else if (xMax < yMin && xMax < yMax)
                {
                    result.x = Max.x;
                }
                else if (yMin < yMax)
                {
                    result.y = Min.y;
                }
                else
                {
                    result.y = Max.y;
                }
            }
            else
            {
                // Outside the box, the point is clamped exactly as in ClosestPoint.
                if (Center.x + Extents.x < point.x)
                {
                    result.x = Center.x + Extents.x;
                } else if (Center.x - Extents.x > point.x)
                {
                    result.x = Center.x - Extents.x;
                }
                if (Center.y + Extents.y < point.y)
                {
                    result.y = Center.y + Extents.y;
                } else if (Center.y - Extents.y > point.y)
                {
                    result.y = Center.y - Extents.y;
                }

            }

            return result;
        }

        /// <summary>
        /// Returns the distance to the cloest point on a surface of the box.
        /// If this surface point is invalid, the distance to the next allowed surface point is used.
        /// </summary>
        /// <param name="point">The point from which to check the distance.</param>
        /// <returns>The distance to the closest surface point.</returns>
        public float DistanceToClosestSurfacePoint(Vector2 point)
        {
            if (Contains(point))
            {
                var xMin = MathUtil.Distance(Min.x, point.x);
                var xMax = MathUtil.Distance(Max.x, point.x);
                var yMin = MathUtil.Distance(Min.y, point.y);
                var yMax = MathUtil.Distance(Max.y, point.y);
                // Inside, this is the distance to the nearest edge. Outside, it is the Euclidean
                // distance to the clamped point.
                return Mathf.Min(xMin, xMax, yMin, yMax);
            }

            var result = point;
            
            if (Center.x + Extents.x < point.x)
            {
                result.x = Center.x + Extents.x;
            } else if (Center.x - Extents.x > point.x)
            {
                result.x = Center.x - Extents.x;
            }
            if (Center.y + Extents.y < point.y)
            {
                result.y = Center.y + Extents.y;
            } else if (Center.y - Extents.y > point.y)
            {
                result.y = Center.y - Extents.y;
            }

            return (result - point).magnitude;
        }
    
        /// <summary>
        /// Performs a special kind of inverse linear interpolatoin to check where the given point is in respect to an inner and an outer bounding box.
        /// If the given point resides outside the outer bounding box, 0 is returned. 
        /// If the given point resides inside the inner bounding box, 1 is returned.
        /// If the point resides between the inner and the outer bounding box, a value between 0 and 1 is returned.
        /// </summary>
        /// <param name="innerBounds">The bounding box that represents the first limit.</param>
        /// <param name="outerBounds">The bounding box that represents the second limit.</param>
        /// <param name="point">The point that will be checked against the outer and inner bounding box.</param>
        /// <returns></returns>
        public static float InverseLerpPoint(Bounds2D innerBounds, Bounds2D outerBounds, Vector2 point)
        {
            // Order matters: the outer test runs first, so a point outside outerBounds returns 0
            // even if innerBounds contains it.
            if (!outerBounds.Contains(point)) return 0;
            if (innerBounds.Contains(point)) return 1;

            var innerDistance = innerBounds.DistanceToClosestSurfacePoint(point);
            var outerDistance = outerBounds.DistanceToClosestSurfacePoint(point);
            
            // Example: 2 units from the inner box and 6 from the outer edge gives 6 / (2 + 6) =
            // 0.75. The value rises towards 1 near the inner box.
            return outerDistance / (innerDistance + outerDistance);
        }

        /// <summary>
        /// Formats the bounding box into a readable string. This prints the center and extents of the box.
        /// </summary>
        /// <returns>A string message containing the center and extends of the box.</returns>
        public override string ToString()
        {
            return String.Format("Center: {0}, Extents: {1}", Center, Extents);
        }

        /// <summary>
        /// Formats the bounding box into a readable string. This prints the center and extents of the box.
        /// </summary>
        /// <param name="format">The format used to print the box; This is ignored.</param>
        /// <returns>A string message containing the center and extends of the box.</returns>
        public string ToString(string format)
        {
            return String.Format("Center: {0}, Extents: {1}", Center, Extents);
        }

        /// <summary>
        /// Shared scratch space for the RectTransform constructor, so that constructor must not run
        /// on several threads at once.
        /// </summary>
        private static readonly Vector3[] _tmpWorldCorners = new Vector3[4];
    }
}
