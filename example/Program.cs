// Groups duplicate Dynamo lines and cuts them with a box, as a caller of RalraVel.Geometry does.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Geometry;
using RalraVel.Core;
using RalraVel.Geometry;
using Revit.GeometryConversion;

// The first two lines join the same points, (-5, 5, 5) and (15, 5, 5), in opposite directions, and
// the third runs along y at height 2.
var lines = new List<Curve>
{
    Line.ByStartPointEndPoint(Point.ByCoordinates(-5, 5, 5), Point.ByCoordinates(15, 5, 5)),
    Line.ByStartPointEndPoint(Point.ByCoordinates(15, 5, 5), Point.ByCoordinates(-5, 5, 5)),
    Line.ByStartPointEndPoint(Point.ByCoordinates(5, -5, 2), Point.ByCoordinates(5, 5, 2)),
};

// Each input curve is wrapped with its Revit curve, which the processor compares.
var wrapped = lines.Select(c => (ICurveWrapper<Curve>)new CurveWrapper<Curve> { Curve = c, RevitCurve = c.ToRevitType() }).ToList();
foreach (var group in new DuplicateCurveResultProcessor<DuplicateGroup, Curve>(wrapped).Process())
    Console.WriteLine($"{Describe(group.UniqueCurve)} has {group.Duplicates.Count} duplicate(s)");

// The box spans 0 to 10 on each axis, so the first line lies inside it from x = 0 to x = 10 and
// the third from y = 0 to y = 5.
var box = Cuboid.ByCorners(Point.ByCoordinates(0, 0, 0), Point.ByCoordinates(10, 10, 10));
foreach (var cut in new CurveSolidIntersector<Cut>(box, false).Intersect(lines))
    Console.WriteLine($"{Describe(cut.Curve)} inside the box: {string.Join(", ", cut.CurveSegments.Select(Describe))}");

static string Describe(Curve curve)
{
    // The cast throws InvalidCastException for any curve that is not a Line, so only line input
    // and line segments can be described.
    var line = (Line)curve;
    return $"({line.StartPoint.X}, {line.StartPoint.Y}, {line.StartPoint.Z})-({line.EndPoint.X}, {line.EndPoint.Y}, {line.EndPoint.Z})";
}

internal class DuplicateGroup : ICurveDuplicatesResult<Curve>
{
    public Curve UniqueCurve { get; set; }

    public List<Curve> Duplicates { get; } = new();

    public void AddDuplicate(Curve curve) => Duplicates.Add(curve);
}

/// <summary>
/// Of its members the program reads only Curve and CurveSegments.
/// </summary>
internal class Cut : ICurveSolidIntersectionResult
{
    public Solid Solid { get; set; }

    public Curve Curve { get; set; }

    public List<Curve> CurveSegments { get; set; }

    public bool FailedToConvert { get; set; }
}
