/*
 * xUnit tests for geometry helpers that work across Revit API types and Dynamo's DesignScript
 * types. They cover bounding-box outlines, the points where curves meet, trimming curves against a
 * solid, grouping duplicate curves, and small curve and point extension methods. The private
 * result classes are filled in by the code under test, and the tests then read them back. Each
 * test builds its own geometry, so no state is shared and tests can run in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalraVel.Core;
using RalraVel.Geometry;
using Xunit;
using Proto = Autodesk.DesignScript.Geometry;

namespace RalraVel.Tests;

public class GeometryTests
{
    /// <summary>
    /// Minimal grouping result: after Process, the tests read UniqueCurve and Duplicates, so the
    /// processor must fill both through this interface.
    /// </summary>
    private sealed class DuplicateGroup<T> : ICurveDuplicatesResult<T>
    {
        public T UniqueCurve { get; set; }

        public List<T> Duplicates { get; } = new();

        public void AddDuplicate(T curve) => Duplicates.Add(curve);
    }

    /// <summary>
    /// Settable holder for one curve's cut against a solid: the solid, the curve tested, the pieces
    /// kept, and whether conversion failed.
    /// </summary>
    private sealed class Cut : ICurveSolidIntersectionResult
    {
        public Proto.Solid Solid { get; set; }

        public Proto.Curve Curve { get; set; }

        public List<Proto.Curve> CurveSegments { get; set; }

        public bool FailedToConvert { get; set; }
    }

    private static XYZ Xyz(double x, double y, double z = 0) => new(x, y, z);

    private static Proto.Point Pt(double x, double y, double z = 0) => Proto.Point.ByCoordinates(x, y, z);

    private static Proto.Line DynamoLine(Proto.Point start, Proto.Point end) => Proto.Line.ByStartPointEndPoint(start, end);

    /// <summary>
    /// Radius 2 about the origin from angle 0 to π/2 in the XY plane, so it runs from (2,0) to
    /// (0,2) with length π.
    /// </summary>
    private static Arc QuarterArc() => Arc.Create(Xyz(0, 0), 2, 0, Math.PI / 2, Xyz(1, 0), Xyz(0, 1));

    /// <summary>
    /// Builds a non-periodic Hermite spline through the points and converts it, so the tests get
    /// NURBS curves.
    /// </summary>
    private static NurbSpline Spline(params XYZ[] points) => HermiteSpline.Create(points, false).CreateNurbsCurve();

    /// <summary>
    /// Compares with Revit's default tolerance and puts both points in the failure message.
    /// </summary>
    private static void AssertAt(XYZ expected, XYZ actual) => Assert.True(expected.IsAlmostEqualTo(actual), $"{expected} != {actual}");

    private static void AssertLine(Proto.Curve curve, XYZ start, XYZ end)
    {
        var line = Assert.IsType<Proto.Line>(curve);
        AssertAt(start, Xyz(line.StartPoint.X, line.StartPoint.Y, line.StartPoint.Z));
        AssertAt(end, Xyz(line.EndPoint.X, line.EndPoint.Y, line.EndPoint.Z));
    }

    /// <summary>
    /// Uses each curve as both the wrapped item and the Revit geometry the processor compares.
    /// </summary>
    private static List<DuplicateGroup<Curve>> Group(params Curve[] curves)
        => new DuplicateCurveResultProcessor<DuplicateGroup<Curve>, Curve>(
            curves.Select(c => (ICurveWrapper<Curve>)new CurveWrapper<Curve> { Curve = c, RevitCurve = c }).ToList()).Process();

    [Fact]
    public void BoundingBoxes_GiveOutlinesAndCornerPoints()
    {
        var box = new BoundingBoxXYZ { Min = Xyz(0, 0, 0), Max = Xyz(1, 2, 3) };
        var outline = box.BoundingBoxOutline();
        var dynamoOutline = Proto.BoundingBox.ByCorners(Pt(-1, -2, -3), Pt(4, 5, 6)).GetOutline();
        // Called as an extension on null, it still returns an outline, which has both corners at
        // the origin.
        var nullOutline = ((BoundingBoxXYZ)null).BoundingBoxOutline();

        // Same, not Equal: the outline reuses the box's own XYZ instances.
        Assert.Same(box.Min, outline.MinimumPoint);
        Assert.Same(box.Max, outline.MaximumPoint);
        Assert.Equal(new[] { box.Min, box.Max }, box.BoundingBoxMinMaxPoints());
        AssertAt(Xyz(-1, -2, -3), dynamoOutline.MinimumPoint);
        AssertAt(Xyz(4, 5, 6), dynamoOutline.MaximumPoint);
        AssertAt(XYZ.Zero, nullOutline.MinimumPoint);
        AssertAt(XYZ.Zero, nullOutline.MaximumPoint);
    }

    [Fact]
    public void CurveCurveIntersector_FindsEachMeetingPointOnceAcrossPolylinePieces()
    {
        var curves = new List<Proto.Curve>
        {
            DynamoLine(Pt(0, 0), Pt(10, 0)),
            DynamoLine(Pt(5, -5), Pt(5, 5)),
            Proto.NurbsCurve.ByControlPoints(new[] { Pt(2, -1), Pt(2, 1), Pt(8, 1), Pt(8, -1) }, 1),
        };

        // Rounding to 9 places removes floating-point noise before exact comparison; tuples order
        // by X, then Y, then Z.
        var points = new CurveCurveIntersector(curves).Intersect()
            .Select(p => (Math.Round(p.X, 9), Math.Round(p.Y, 9), Math.Round(p.Z, 9))).OrderBy(p => p);

        // The two lines meet at (5,0). The polyline's sides x=2 and x=8 cross y=0, and its top y=1
        // meets x=5. The corners (2,1) and (8,1), where adjacent pieces join, appear once each,
        // giving six points.
        Assert.Equal(new[] { (2.0, 0.0, 0.0), (2, 1, 0), (5, 0, 0), (5, 1, 0), (8, 0, 0), (8, 1, 0) }, points);
    }

    [Fact]
    public void CurveSolidIntersector_KeepsThePartInsideTheSolid()
    {
        var box = Proto.Cuboid.ByCorners(Pt(0, 0, 0), Pt(10, 10, 10));
        var line = DynamoLine(Pt(-5, 5, 5), Pt(15, 5, 5));

        // false keeps the part of the curve inside the solid; one result comes back per input
        // curve.
        var result = Assert.Single(new CurveSolidIntersector<Cut>(box, false).Intersect(new Proto.Curve[] { line }));

        Assert.Same(box, result.Solid);
        Assert.Same(line, result.Curve);
        Assert.False(result.FailedToConvert);
        // The line enters the cube at x=0 and leaves at x=10.
        AssertLine(Assert.Single(result.CurveSegments), Xyz(0, 5, 5), Xyz(10, 5, 5));
    }

    [Fact]
    public void CurveSolidIntersector_KeepsOutsidePartsAndReportsMissesAndFailedConversions()
    {
        var box = Proto.Cuboid.ByCorners(Pt(0, 0, 0), Pt(10, 10, 10));
        var through = DynamoLine(Pt(-5, 5, 5), Pt(15, 5, 5));
        var miss = DynamoLine(Pt(-5, 20, 5), Pt(15, 20, 5));

        // true keeps the outside parts instead: the stretches before entry and after exit.
        var outside = Assert.Single(new CurveSolidIntersector<Cut>(box, true).Intersect(new Proto.Curve[] { through })).CurveSegments;
        // A curve that misses the solid still yields a result, just with no segments.
        var missed = Assert.Single(new CurveSolidIntersector<Cut>(box, false).Intersect(new Proto.Curve[] { miss }));
        // A cuboid with zero height makes conversion fail; that is flagged rather than thrown.
        var flat = Assert.Single(new CurveSolidIntersector<Cut>(Proto.Cuboid.ByCorners(Pt(0, 0, 0), Pt(10, 10, 0)), false).Intersect(new Proto.Curve[] { through }));

        Assert.Equal(2, outside.Count);
        // Segments come in order along the curve, from its start at x=-5.
        AssertLine(outside[0], Xyz(-5, 5, 5), Xyz(0, 5, 5));
        AssertLine(outside[1], Xyz(10, 5, 5), Xyz(15, 5, 5));
        Assert.False(missed.FailedToConvert);
        Assert.Empty(missed.CurveSegments);
        Assert.True(flat.FailedToConvert);
        Assert.Empty(flat.CurveSegments);
    }

    [Fact]
    public void DuplicateCurveResultProcessor_GroupsALineWithItsReverseAndKeepsAParallelLineApart()
    {
        var line = Line.CreateBound(Xyz(0, 0), Xyz(10, 0));
        var reversed = line.CreateReversed();
        var parallel = Line.CreateBound(Xyz(0, 1), Xyz(10, 1));

        // The reversed line has the same endpoints swapped and should match; the copy offset by 1
        // in Y should not.
        var groups = Group(line, reversed, parallel);

        Assert.Equal(2, groups.Count);
        var pair = Assert.Single(groups, g => g.Duplicates.Count == 1);
        // Which of the two becomes UniqueCurve is not pinned here, so they are compared as a set.
        Assert.Equal(new HashSet<Curve> { line, reversed }, new HashSet<Curve> { pair.UniqueCurve, pair.Duplicates[0] });
        Assert.Contains(groups, g => g.UniqueCurve == parallel && g.Duplicates.Count == 0);
    }

    [Fact]
    public void DuplicateCurveResultProcessor_MatchesArcsAndSplinesByShape()
    {
        var arcGroups = Group(QuarterArc(), QuarterArc().CreateReversed());
        var crossing = Spline(Xyz(0, 5), Xyz(5, 0), Xyz(10, 5));
        // The first two splines are identical; the third passes through different points and must
        // stay alone.
        var splineGroups = Group(Spline(Xyz(0, 0), Xyz(5, 5), Xyz(10, 0)), Spline(Xyz(0, 0), Xyz(5, 5), Xyz(10, 0)), crossing);

        Assert.Single(Assert.Single(arcGroups).Duplicates);
        Assert.Equal(2, splineGroups.Count);
        Assert.Contains(splineGroups, g => g.UniqueCurve == crossing && g.Duplicates.Count == 0);
        Assert.Contains(splineGroups, g => g.Duplicates.Count == 1);
    }

    [Fact]
    public void DuplicateCurveResultProcessor_TakesCurveElementWrappers()
    {
        var line = Line.CreateBound(Xyz(0, 0), Xyz(10, 0));
        // Each Revit.Elements wrapper holds a DB CurveElement built around its own curve.
        var elements = new[] { line, line.CreateReversed() }.Select(c => new Revit.Elements.CurveElement(new CurveElement(c))).ToList();

        var groups = new DuplicateCurveResultProcessor<DuplicateGroup<Revit.Elements.CurveElement>, Revit.Elements.CurveElement>(
            elements.Select(e => (ICurveWrapper<Revit.Elements.CurveElement>)new CurveElementWrapper(e)).ToList()).Process();

        // With element wrappers the order is pinned: the last element is kept as unique and the
        // first becomes its duplicate.
        Assert.Equal(elements.Last(), Assert.Single(groups).UniqueCurve);
        Assert.Equal(elements.First(), Assert.Single(groups[0].Duplicates));
    }

    [Fact]
    public void GetCurve_GivesTheElementGeometryCurve()
    {
        var line = Line.CreateBound(Xyz(0, 0), Xyz(10, 0));

        // The same curve instance is returned, not a copy.
        Assert.Same(line, new Revit.Elements.CurveElement(new CurveElement(line)).GetCurve());
    }

    [Fact]
    public void CurveExtensions_ReadPointsTypesAndSplines()
    {
        var line = Line.CreateBound(Xyz(0, 0), Xyz(4, 0));
        var hermite = HermiteSpline.Create(new[] { Xyz(0, 0), Xyz(5, 5), Xyz(10, 0), Xyz(12, 3) }, false);
        var nurbs = hermite.CreateNurbsCurve();
        var points = line.GetStartMidEndPoints();

        AssertAt(Xyz(0, 0), points[0]);
        AssertAt(Xyz(2, 0), points[1]);
        AssertAt(Xyz(4, 0), points[2]);
        // Only exact types match: Line derives from Curve yet fails against typeof(Curve).
        Assert.True(line.IsTypeOf(new[] { typeof(Arc), typeof(Line) }));
        Assert.False(line.IsTypeOf(new[] { typeof(Curve) }));
        // true means normalized parameters, so the NURBS copy must trace the Hermite curve from
        // end to end.
        foreach (var t in new[] { 0, 0.2, 0.5, 0.9, 1 })
            AssertAt(hermite.Evaluate(t, true), nurbs.Evaluate(t, true));
        // Only start points are compared; the reversed line starts at (4,0), so it fails.
        Assert.True(line.CoincidentStartPoints(Line.CreateBound(Xyz(0, 0), Xyz(0, 3))));
        Assert.False(line.CoincidentStartPoints(line.CreateReversed()));
    }

    [Fact]
    public void MakeCurveBound_BoundsToThePeriodOrElseTheLength()
    {
        var arc = QuarterArc();
        var line = Line.CreateBound(Xyz(0, 0), Xyz(4, 0));
        // Both curves are unbound first so that MakeCurveBound has work to do.
        arc.MakeUnbound();
        line.MakeUnbound();

        arc.MakeCurveBound();
        line.MakeCurveBound();

        Assert.True(arc.IsBound);
        // The periodic arc is bounded to its full period, a circle of radius 2 with length 4π, not
        // its former quarter.
        Assert.Equal(4 * Math.PI, arc.Length, 9);
        Assert.True(line.IsBound);
        // A line has no period, so it is bounded back to its length of 4.
        Assert.Equal(4, line.Length, 9);
    }

    [Fact]
    public void CoincidenceStartEndPoints_MatchesEitherEndOnly()
    {
        var ends = new[] { Xyz(0, 0), Xyz(4, 0) };

        Assert.True(Xyz(4, 0).CoincidenceStartEndPoints(ends));
        // An interior point of the span does not count, and an empty array never matches.
        Assert.False(Xyz(2, 0).CoincidenceStartEndPoints(ends));
        Assert.False(Xyz(0, 0).CoincidenceStartEndPoints(new XYZ[0]));
    }
}
