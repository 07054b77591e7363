/*
 * Finds the points where a set of DesignScript curves cross one another by converting them to
 * Revit curves and testing every pair with Revit's curve intersection. Degree-1 NURBS curves are
 * split into straight Revit lines between successive control points, and other curves go through
 * the standard conversion. The constructor converts the curves once and stores them, so Intersect
 * can be called repeatedly and returns new DesignScript points each time.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;
using Revit.GeometryConversion;
using Curve = Autodesk.DesignScript.Geometry.Curve;
using Point = Autodesk.DesignScript.Geometry.Point;

namespace RalraVel.Geometry;

public class CurveCurveIntersector
{
    private List<Autodesk.Revit.DB.Curve> _curves;

    public CurveCurveIntersector(IList<Curve> curves)
    {
        _curves = CreateCurveList(curves);
    }

    private List<Autodesk.Revit.DB.Curve> CreateCurveList(IList<Curve> curves)
    {
        var revitCurves = new List<Autodesk.Revit.DB.Curve>();

        foreach (var curve in curves)
        {
            // A degree-1 NURBS curve is a polyline, so for example 4 control points give 3 bound
            // lines, one for each consecutive pair.
            if (curve is NurbsCurve { Degree: 1 } nc)
            {
                var controlPoints = nc.ControlPoints();
                for (var i = 0; i < controlPoints.Length - 1; i++)
                {
                    var line = Autodesk.Revit.DB.Line.CreateBound(controlPoints[i].ToXyz(), controlPoints[i + 1].ToXyz());

                    revitCurves.Add(line);
                }
            }
            else
            {
                var revitCurve = curve.ToRevitType();
                revitCurves.Add(revitCurve);
            }
        }

        return revitCurves;
    }

    public IList<Point> Intersect()
    {
        var workingCurveStack = new Stack<Autodesk.Revit.DB.Curve>(_curves);
        var intersectionPoints = new List<Point>();

        // Popping one curve and testing it against every curve still on the stack visits each
        // unordered pair once; with 4 curves that is 3 + 2 + 1 = 6 tests.
        while (workingCurveStack.Count > 1)
        {
            var currCurve = workingCurveStack.Pop();
            foreach (var testCurve in workingCurveStack)
            {
                var comparisonResult = currCurve.Intersect(testCurve, out var intersectionResults);
                // Other comparison results, including curves that coincide, add no points; a point
                // shared by several pairs is added once for each pair that reports it.
                if (comparisonResult != SetComparisonResult.Overlap)
                    continue;

                var numResults = intersectionResults.Size;
                for (var i = 0; i < numResults; i++)
                {
                    var protoPt = intersectionResults.get_Item(i).XYZPoint.ToPoint();
                    intersectionPoints.Add(protoPt);
                }
            }
        }

        return intersectionPoints;
    }
}
