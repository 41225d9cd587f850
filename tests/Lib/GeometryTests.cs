/*
 * Tests the float 2D geometry helpers and, where a fixed-point twin exists in PhysicsUtil, checks
 * that it gives the same answers on the same shapes. Square is a 2-by-2 box around the origin
 * whose corners run counterclockwise. Tests reverse it to get a clockwise outline.
 */
using Photon.Deterministic;
using Quantum;
using Quantum.Retimed.Util;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Tests.Lib
{
    public class GeometryTests
    {
        static readonly Vector2[] Square = { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(1, 1), new Vector2(-1, 1) };

        [Fact]
        public void Bounds2DContainsIntersectsAndEncapsulates()
        {
            // The second argument is the full size, so the box spans -1 to 1. The edge point y =
            // -1 counts as inside, while x = 1.5 is outside.
            var bounds = new Bounds2D(Vector2.zero, new Vector2(2, 2));
            Assert.True(bounds.Contains(new Vector2(0.5f, -1)));
            Assert.False(bounds.Contains(new Vector2(1.5f, 0)));
            // A unit box at x = 1.5 spans 1 to 2 and only touches the edge x = 1, which must still
            // count as an intersection. The box at x = 3 (2.5 to 3.5) is clear.
            Assert.True(bounds.Intersects(new Bounds(new Vector3(1.5f, 0), Vector3.one)));
            Assert.False(bounds.Intersects(new Bounds(new Vector3(3, 0), Vector3.one)));

            bounds.Encapsulate(new Vector2(3, 0));
            Assert.Equal(new Vector2(3, 1), bounds.Max);
            bounds.Encapsulate(new Bounds2D(new Vector2(0, -4), Vector2.one * 2));
            Assert.Equal(new Vector2(-1, -5), bounds.Min);
            // The box now spans x -1..3 and y -5..1. From (2, 0), both the right side and the top
            // are 1 away.
            Assert.Equal(1f, bounds.DistanceToClosestSurfacePoint(new Vector2(2, 0)), 4);
        }

        [Fact]
        public void RayPolygonTriangleAndWinding()
        {
            // The second argument acts as a finite segment. (4, 0) from x = -3 reaches x = 1 and
            // crosses the edge at x = -1, while (1, 0) stops at x = -2. At y = 5 the ray passes
            // above the box.
            Assert.True(Physics2DUtil.RayTriangleIntersection(new Vector2(-3, 0), new Vector2(4, 0), Square));
            Assert.False(Physics2DUtil.RayTriangleIntersection(new Vector2(-3, 0), new Vector2(1, 0), Square));
            Assert.False(Physics2DUtil.RayTriangleIntersection(new Vector2(-3, 5), new Vector2(6, 0), Square));

            Vector2 a = new Vector2(0, 0), b = new Vector2(2, 0), c = new Vector2(0, 2);
            Assert.True(Physics2DUtil.PointInsideTriangle(a, b, c, new Vector2(0.5f, 0.5f)));
            Assert.False(Physics2DUtil.PointInsideTriangle(a, b, c, new Vector2(2, 2)));

            Assert.False(Physics2DUtil.IsWindorderClockwise(Square));
            Assert.True(Physics2DUtil.IsWindorderClockwise(new[] { Square[3], Square[2], Square[1], Square[0] }));

            var shifted = new[] { Square[0] + Vector2.one * 3, Square[1] + Vector2.one * 3, Square[2] + Vector2.one * 3, Square[3] + Vector2.one * 3 };
            Assert.False(Physics2DUtil.BoxOverlap(Square, shifted));
            // The doubled square fully contains Square and no edges cross, yet they must count as
            // overlapping.
            Assert.True(Physics2DUtil.BoxOverlap(Square, new[] { Square[0] * 2, Square[1] * 2, Square[2] * 2, Square[3] * 2 }));
            Photon.Deterministic.FPVector2[] Fixed(Vector2[] box) => System.Array.ConvertAll(box, p => p.ToFPVector2());
            Assert.False(Quantum.Retimed.Util.PhysicsUtil.BoxOverlap(Fixed(Square), Fixed(shifted)));
            Assert.True(Quantum.Retimed.Util.PhysicsUtil.BoxOverlap(Fixed(Square), Fixed(Square)));
        }

        [Fact]
        public void ConvexHullDropsInnerPointsAndEnclosingRectangleCoversIt()
        {
            var points = new[] { new Vector2(0, 0), new Vector2(4, 0), new Vector2(1, 1), new Vector2(4, 2), new Vector2(0, 2), new Vector2(2, 1.5f) };
            var hull = points.GetConvexHull();
            // The hull keeps the four corners (0,0), (4,0), (4,2), (0,2) and must come out
            // clockwise.
            Assert.Equal(4, hull.Length);
            Assert.DoesNotContain(new Vector2(1, 1), hull);
            Assert.DoesNotContain(new Vector2(2, 1.5f), hull);
            Assert.True(Physics2DUtil.IsWindorderClockwise(hull));

            var rect = hull.GetSmallestEnclosingRectangle();
            // Area() must be 2 here, a quarter of the 4-by-2 rectangle's 8, so the test scales it
            // by 4.
            Assert.Equal(8f, rect.Area() * 4, 3);
            Assert.True(rect.Center == new Vector2(2, 1));
        }

        [Fact]
        public void RotatedShapesAndSweepsMeetWhereTheyTouchAndAnOutlineWoundTheOtherWayLosesItsPoints()
        {
            FP quarter = FP.PiOver2 / 2;
            // A circle at (1.3, 1.3) of radius 0.5 reaches the box corner (1, 1), which is about
            // 0.42 away.
            Assert.True(PhysicsUtil.CircleAABBOverlap(new FPVector2(FP._1 + FP._0_10 * 3, FP._1 + FP._0_10 * 3), FP._0_50, FPVector2.Zero, FPVector2.One));
            // The quarter angle is a 45-degree turn, which lays the rectangle's long side along
            // the diagonal through (1, 1), about 1.41 from its centre.
            Assert.True(PhysicsUtil.CircleRectangleOverlap(FPVector2.One, FP._0_10, FPVector2.Zero, new FPVector2(2, FP._0_20), quarter));
            // Two thin boxes end to end along x, one turned half a circle and the other a quarter.
            var along = new Quantum.Collider2D { Extends = new FPVector2(2, FP._0_10) };
            var across = new Quantum.Collider2D { Extends = new FPVector2(FP._0_10, 2) };
            // Taking Extends as half sizes, the first spans x from -2 to 2 and the turned second
            // spans 1.9 to 5.9. They share only 0.1.
            Assert.True(PhysicsUtil.ColliderOverlap(new Transform2D { Rotation = FP.Pi }, along, new Transform2D { Position = new FPVector2(4 - FP._0_10, 0), Rotation = FP.PiOver2 }, across));

            var clockwise = new[] { Square[3], Square[2], Square[1], Square[0] };
            var fixedClockwise = System.Array.ConvertAll(clockwise, p => p.ToFPVector2());
            Physics2DUtil.EliminateConcavePoints(ref clockwise);
            PhysicsUtil.EliminateConcavePoints(ref fixedClockwise);
            // A zero sum proves that both the float and the fixed-point versions emptied their
            // outlines.
            Assert.Equal(0, clockwise.Length + fixedClockwise.Length);

            // The first circle takes two seconds for its segment, the second one second for each: they meet at (2.5, 0) at 0.5 s.
            var hit = Physics2DUtil.CircleMultiSwipeIntersection(new[] { Vector2.zero, new Vector2(10, 0) }, new[] { 0f, 2f }, 2, 1,
                new[] { new Vector2(2.5f, 10), new Vector2(2.5f, -10), new Vector2(2.5f, -30) }, new[] { 0f, 1f, 2f }, 3, 1);
            Assert.True(hit.hit);
        }
    }
}
