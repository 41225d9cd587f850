/*
 * Extension helpers for fixed-point vectors: negating X, the length of a path as the sum of
 * distances between neighbouring points, sums of FP values and componentwise reciprocals. The
 * SumLength overloads share one loop, over whole arrays, over the filled part of the inline list
 * views, or over an index range of a list or view.
 */
using Photon.Deterministic;
using System.Collections.Generic;

public static class VectorUtil
{
    /// <summary>
    /// The parameter is a copy, so the caller's vector is unchanged and the negated copy is
    /// returned.
    /// </summary>
    public static FPVector2 FlipX(this FPVector2 vector)
    {
        vector.X = -vector.X;
        return vector;
    }

    /// <summary>
    /// Path length of the points in order, e.g. (0,0,0), (3,4,0), (3,4,12) gives 5 + 12 = 17; fewer
    /// than two points give zero, since the bound Length - 1 is then zero or below.
    /// </summary>
    public static FP SumLength(this FPVector3[] points)
    {
        FP sum = FP._0;
        for (int i = 0; i < points.Length - 1; ++i)
        {
            sum += FPVector3.Distance(points[i], points[i + 1]);
        }
        return sum;
    }

    public static FP SumLength(this FPVector2[] points)
    {
        FP sum = FP._0;
        for (int i = 0; i < points.Length - 1; ++i)
        {
            sum += FPVector2.Distance(points[i], points[i + 1]);
        }
        return sum;
    }

    /// <summary>
    /// Uses Count, not Length, so only the filled part of the view is measured.
    /// </summary>
    public static FP SumLength(this InlineArrayListFPVector3 points)
    {
        FP sum = FP._0;
        for (int i = 0; i < points.Count - 1; ++i)
        {
            sum += FPVector3.Distance(points[i], points[i + 1]);
        }
        return sum;
    }

    public static FP SumLength(this InlineArrayListFPVector2 points)
    {
        FP sum = FP._0;
        for (int i = 0; i < points.Count - 1; ++i)
        {
            sum += FPVector2.Distance(points[i], points[i + 1]);
        }
        return sum;
    }

    /// <summary>
    /// Sums the gaps between points startIndex through onePastLastIndex - 1, e.g. start 2 and end 5
    /// add the gaps 2-3 and 3-4; a range of one or no points gives zero.
    /// </summary>
    public static FP SumLength(this List<FPVector3> points, int startIndex, int onePastLastIndex)
    {
        FP sum = FP._0;
        for (int i = startIndex; i < onePastLastIndex - 1; ++i)
        {
            sum += FPVector3.Distance(points[i], points[i + 1]);
        }
        return sum;
    }

    public static FP SumLength(this List<FPVector2> points, int startIndex, int onePastLastIndex)
    {
        FP sum = FP._0;
        for (int i = startIndex; i < onePastLastIndex - 1; ++i)
        {
            sum += FPVector2.Distance(points[i], points[i + 1]);
        }
        return sum;
    }

    public static FP SumLength(this InlineArrayListFPVector3 points, int startIndex, int onePastLastIndex)
    {
        FP sum = FP._0;
        for (int i = startIndex; i < onePastLastIndex - 1; ++i)
        {
            sum += FPVector3.Distance(points[i], points[i + 1]);
        }
        return sum;
    }

    public static FP SumLength(this InlineArrayListFPVector2 points, int startIndex, int onePastLastIndex)
    {
        FP sum = FP._0;
        for (int i = startIndex; i < onePastLastIndex - 1; ++i)
        {
            sum += FPVector2.Distance(points[i], points[i + 1]);
        }
        return sum;
    }

    public static FP Sum(this FP[] values)
    {
        FP sum = FP._0;
        for (int i = 0; i < values.Length; ++i)
        {
            sum += values[i];
        }
        return sum;
    }

    /// <summary>
    /// Adds the first count values only; count is not checked against the array length.
    /// </summary>
    public static FP Sum(this FP[] values, int count)
    {
        FP sum = FP._0;
        for (int i = 0; i < count; ++i)
        {
            sum += values[i];
        }
        return sum;
    }

    /// <summary>
    /// Componentwise reciprocal, e.g. (2, 4) becomes (0.5, 0.25).
    /// </summary>
    public static FPVector2 Inverse(this FPVector2 v)
    {
        return new FPVector2
        {
            X = FP._1 / v.X,
            Y = FP._1 / v.Y
        };
    }

    public static FPVector3 Inverse(this FPVector3 v)
    {
        return new FPVector3
        {
            X = FP._1 / v.X,
            Y = FP._1 / v.Y,
            Z = FP._1 / v.Z
        };
    }
}
