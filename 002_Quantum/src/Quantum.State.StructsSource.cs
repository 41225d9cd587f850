/*
 * Represents an axis-aligned 2D box in deterministic fixed-point math, stored as a Center plus
 * half-size Extents, with Min, Max and Size derived from those two fields. Setters for Min and Max
 * route through SetMinMax, which recomputes both stored fields from the corner pair, so the
 * growth, clamp and move methods all reduce to corner arithmetic. The query methods (containment,
 * overlap, closest and surface points) clamp each axis against Center ± Extents. InverseLerpPoint
 * chains Contains and DistanceToClosestSurfacePoint to grade a point between two nested boxes.
 * RandomPoint draws from the frame's RNG, and Serialize moves both fields through a BitStream.
 */
namespace Quantum
{
  using System;
  using Photon.Deterministic;
  using System.Runtime.InteropServices;
  using Quantum.Inspector;
  using Quantum.Retimed.Util;
  using System.Linq;
  
  
  [System.SerializableAttribute()]
  [StructLayout(LayoutKind.Sequential, Pack=4)]
  public unsafe struct FPBounds2D {
    public FPVector2 Center;
    /// <summary>
    /// Half of the width and height. Every corner computation adds or subtracts this from Center.
    /// </summary>
    public FPVector2 Extents;
    public FPVector2 Size {
      get {
        return Extents * FP._2;
      }
      // Only Extents changes, so the box resizes around its current Center.
      set {
        Extents = value * FP._0_50;
      }
    }
    
    public FPVector2 Min {
      get {
        return Center - Extents;
      }
      set {
        // Reading Max first keeps the opposite corner where it was while the new Min is applied.
        SetMinMax(value, Max);
      }
    }
    
    public FPVector2 Max {
      get {
        return Center + Extents;
      }
      set {
        SetMinMax(Min, value);
      }
    }
    
    public FPBounds2D(FPVector2 center, FPVector2 size) {
      this.Center = center;
      this.Extents = size * FP._0_50;
    }
    
    public FPBounds2D(FPBounds2D bounds, FPVector2 offset) {
      this.Center = bounds.Center + offset;
      this.Extents = bounds.Extents;
    }
    
    /// <summary>
    /// The collider's Extends value is taken as the half-size as is, unlike the size constructor,
    /// which halves its argument.
    /// </summary>
    public FPBounds2D(FPVector2 position, Collider2D collider)
    {
      this.Center = position + collider.Offset;
      this.Extents = collider.Extends;
    }

    /// <summary>
    /// Edges are inclusive, so a point lying exactly on the border counts as inside.
    /// </summary>
    public bool Contains(FPVector2 point)
    {
        return Center.X + Extents.X >= point.X 
            && Center.Y + Extents.Y >= point.Y
            && Center.X - Extents.X <= point.X 
            && Center.Y - Extents.Y <= point.Y;
    }
    
    public override bool Equals(object other) {
      if (!(other is FPBounds2D)) {
        return false;
      }
      FPBounds2D rhs = ((FPBounds2D)(other));
      return (this.Center.Equals(rhs.Center) && this.Extents.Equals(rhs.Extents));
    }
    
    public static bool operator ==(FPBounds2D lhs, FPBounds2D rhs) {
      return lhs.Center == rhs.Center && lhs.Extents == rhs.Extents;
    }

    public static bool operator !=(FPBounds2D lhs, FPBounds2D rhs) {
      return !(lhs == rhs);
    }

    /// <summary>
    /// The struct is passed by value, so the result is a shifted copy and the caller's bounds stay
    /// unchanged.
    /// </summary>
    public static FPBounds2D operator +(FPBounds2D bounds, FPVector2 offset) {

      var result = bounds;
      result.Center += offset;
      return result;
    }
    
    /// <summary>
    /// Deriving Extents first lets Center come from min plus half the span. For min (0,0) and max
    /// (4,2), Extents is (2,1) and Center is (2,1).
    /// </summary>
    public void SetMinMax(FPVector2 min, FPVector2 max) {
      this.Extents = (max - min) * FP._0_50;
      this.Center = min + Extents;
    }

    public void Encapsulate(FPVector2 point) {
      SetMinMax(FPVector2.Min(Min, point), FPVector2.Max(Max, point));
    }

    /// <summary>
    ///   <para>Grow the bounds to encapsulate the bounds.</para>
    /// </summary>
    public void Encapsulate(FPBounds2D bounds) {
      Encapsulate(bounds.Center - bounds.Extents);
      Encapsulate(bounds.Center + bounds.Extents);
    }

    /// <summary>
    /// The amount is the total growth per axis, split across both sides. Expand(2) adds 1 to each
    /// extent, so width and height each grow by 2.
    /// </summary>
    public void Expand(FP amount) {
      amount *= FP._0_50;
      this.Extents += new FPVector2(amount, amount);
    }

    public void Expand(FPVector2 amount) {
      this.Extents += amount * FP._0_50;
    }

    /// <summary>
    /// Shrinks this box to its intersection with the clamp box. If the boxes do not overlap, the
    /// clamped min can exceed max, and SetMinMax then produces negative extents.
    /// </summary>
    public void Clamp(FPBounds2D clamp) {
      FPVector2 min = Min;
      FPVector2 max = Max;
      var cMin = clamp.Min;
      var cMax = clamp.Max;

      if (min.X < cMin.X) min.X = cMin.X;
      if (min.Y < cMin.Y) min.Y = cMin.Y;

      if (max.X > cMax.X) max.X = cMax.X;
      if (max.Y > cMax.Y) max.Y = cMax.Y;

      this.SetMinMax(min, max);
    }

    /// <summary>
    /// Move Bounds to be within the given bounds
    /// </summary>
    /// <param name="maxBounds">Bounds to fit into</param>
    public void MoveIntoBound(FPBounds2D maxBounds) {
      FPVector2 min = Min;
      FPVector2 max = Max;
      var cMin = maxBounds.Min;
      var cMax = maxBounds.Max;

      if (min.X < cMin.X) this.Center.X += (cMin.X - min.X);
      if (min.Y < cMin.Y) this.Center.Y += (cMin.Y - min.Y);

      if (max.X > cMax.X) this.Center.X += (cMax.X - max.X);
      if (max.Y > cMax.Y) this.Center.Y += (cMax.Y - max.Y);

    }
    /// <summary>
    /// Returns true when this box covers the argument on both axes, with equal edges allowed.
    /// </summary>
    public bool Encapsulated(FPBounds2D inclosing) {
      var max = Max;
      var min = Min;

      var enCMin = inclosing.Min;
      var enCMax = inclosing.Max;

      return max.X >= enCMax.X && max.Y >= enCMax.Y && min.X <= enCMin.X && min.Y <= enCMin.Y;
    }


    /// <summary>
    ///  Is this boundaries outside the other on the X and/or Y axis
    /// </summary>
    /// <param name="inclosing">Bounds to check against</param>
    /// <param name="topOutOfBound">Is the bounds out of the bounds on hit a time on the top or bottom (Y)</param>
    /// <param name="sideOutOfBound">Is the bounds out of the bounds on hit a time on the side (X)</param>
    /// <returns>Is the bounds encapsulated within the other bounds</returns>
    public bool Encapsulated(FPBounds2D inclosing, out bool topOutOfBound, out bool sideOutOfBound) {
      var max = Max;
      var min = Min;

      var enCMin = inclosing.Min;
      var enCMax = inclosing.Max;

      // Each flag is set when this box fails to cover the argument along that axis.
      sideOutOfBound = max.X < enCMax.X || min.X > enCMin.X;
      topOutOfBound = max.Y < enCMax.Y || min.Y > enCMin.Y;

      return !(topOutOfBound || sideOutOfBound);
    }

    /// <summary>
    /// Separating-axis test on centre distance against summed extents. Boxes that only touch count
    /// as overlapping.
    /// </summary>
    public bool Overlap(FPBounds2D other) {
      var separated = false;
      separated |= FPMath.Abs(Center.X - other.Center.X) > Extents.X + other.Extents.X;
      separated |= FPMath.Abs(Center.Y - other.Center.Y) > Extents.Y + other.Extents.Y;
      return !separated;
    }

    /// <summary>
    /// Find the point withing bounds closest to another point
    /// </summary>
    public FPVector2 ClosestPoint(FPVector2 point) {
      var correctedPoint = point;
      if (Center.X + Extents.X < point.X) correctedPoint.X = Center.X + Extents.X;
      else if (Center.X - Extents.X > point.X) correctedPoint.X = Center.X - Extents.X;

      if (Center.Y + Extents.Y < point.Y) correctedPoint.Y = Center.Y + Extents.Y;
      else if (Center.Y - Extents.Y > point.Y) correctedPoint.Y = Center.Y - Extents.Y;

      return correctedPoint;
    }

    /// <summary>
    /// Find the point withing or outside bounds closest to another point. If the point is within bounds it will find the point on the edge of the bounds closest to the point
    /// </summary>
    public FPVector2 ClosestSurfacePoint(FPVector2 point)
    {
        var correctedPoint = point;
        // An inside point snaps to one edge, moving along a single axis only.
        if (this.Contains(point))
        {
            var toLeft = Min.X.Distance(point.X);
            var toRight = Max.X.Distance(point.X);
            var toBottom = Min.Y.Distance(point.Y);
            var toTop = Max.Y.Distance(point.Y);

            // The comparisons are strict, so ties fall through to later branches. A point
            // equidistant from every edge ends up on the top edge (Max.Y).
            if (toLeft < toRight && toLeft < toBottom && toLeft < toTop)
            {
                correctedPoint.X = Min.X;
            }
            else if (toRight < toBottom && toRight < toTop)
            {
                correctedPoint.X = Max.X;
            }
            else if (toBottom < toTop)
            {
                correctedPoint.Y = Min.Y;
            }
            else
            {
                correctedPoint.Y = Max.Y;
            }
        }
        else
        {
            if (Center.X + Extents.X < point.X) correctedPoint.X = Center.X + Extents.X;
            else if (Center.X - Extents.X > point.X) correctedPoint.X = Center.X - Extents.X;

            if (Center.Y + Extents.Y < point.Y) correctedPoint.Y = Center.Y + Extents.Y;
            else if (Center.Y - Extents.Y > point.Y) correctedPoint.Y = Center.Y - Extents.Y;
        }


        return correctedPoint;
    }


    /// <summary>
    /// Find the distance to the point withing or outside bounds closest to another point. If the point is within bounds it uses the edge of the bounds closest to the point
    /// </summary>
    public FP DistanceToClosestSurfacePoint(FPVector2 point)
    {
        // Inside, the result is the smallest of the four edge distances. Outside, it is the length
        // of the clamp offset. Either way the value is zero only on the border.
        if (this.Contains(point))
        {
            var toLeft = Min.X.Distance(point.X);
            var toRight = Max.X.Distance(point.X);
            var toBottom = Min.Y.Distance(point.Y);
            var toTop = Max.Y.Distance(point.Y);

            return FPMath.Min(toLeft, toRight, toBottom, toTop);

        }
        var correctedPoint = point;
        if (Center.X + Extents.X < point.X) correctedPoint.X = Center.X + Extents.X;
        else if (Center.X - Extents.X > point.X) correctedPoint.X = Center.X - Extents.X;

        if (Center.Y + Extents.Y < point.Y) correctedPoint.Y = Center.Y + Extents.Y;
        else if (Center.Y - Extents.Y > point.Y) correctedPoint.Y = Center.Y - Extents.Y;


        return (correctedPoint - point).Magnitude;


    }


    /// <summary>
    /// Returns 0 outside the outer box and 1 inside the inner box. Between them the ratio is the
    /// distance to the outer surface over the summed distances, so it falls toward 0 near the outer
    /// edge and equals one half when both distances match.
    /// </summary>
    public static FP InverseLerpPoint(FPBounds2D innerBounds, FPBounds2D outerBounds, FPVector2 point)
    {
        if (!outerBounds.Contains(point))
            return FP._0;
        // Checking the inner box before dividing covers a point lying on both borders. Otherwise
        // both distances would be zero and the denominator would vanish.
        if (innerBounds.Contains(point))
            return FP._1;


        var closestOnInner = innerBounds.DistanceToClosestSurfacePoint(point);
        var closestOnOuter = outerBounds.DistanceToClosestSurfacePoint(point);

        return closestOnOuter / (closestOnInner + closestOnOuter);



    }

    /// <summary>
    /// Uses the frame's deterministic RNG, so every simulation replaying the same frame draws the
    /// same point.
    /// </summary>
    public FPVector2 RandomPoint(Frame f) {
      var min = Min;
      var max = Max;
      var randomX = f.RNG->Next(min.X, max.X);
      var randomY = f.RNG->Next(min.Y, max.Y);

      return new FPVector2(randomX, randomY);
    }

    public override string ToString() {
      return string.Format("Center: {0}, Extents: {1}", Center, Extents);
    }

    public string ToString(string format) {
      return string.Format("Center: {0}, Extents: {1}", Center, Extents);
    }
    
    public override int GetHashCode() {
        // Unchecked lets the multiply-add wrap on overflow instead of throwing.
        unchecked {
            int hash = 293;
            hash = hash * 31 + Center.GetHashCode();
            hash = hash * 31 + Extents.GetHashCode();
            return hash;
        }
    }
    /// <summary>
    /// Reading and writing use the same field order, Center then Extents. Changing one branch
    /// without the other would misread the stream.
    /// </summary>
    public static void Serialize(FPBounds2D* ptr, BitStream stream) {
      if (stream.Writing) {
        stream.WriteFPVector2(ptr->Center);
        stream.WriteFPVector2(ptr->Extents);
      }
      else {
        ptr->Center = stream.ReadFPVector2();
        ptr->Extents = stream.ReadFPVector2();
      }
    }
  }
}
