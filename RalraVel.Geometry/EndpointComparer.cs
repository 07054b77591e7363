/*
 * Tests whether a candidate curve passes through the same start, middle and end points as a
 * reference curve, in either direction.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalraVel.Core;
using RalraVel.Geometry;

internal sealed class EndpointComparer : ICurveComparer
{
    private readonly Curve _curve;

    internal EndpointComparer(Curve curve)
    {
        _curve = curve;
    }

    public Curve Curve => _curve;

    public bool Evaluate(Autodesk.Revit.DB.Curve curveToCompare)
    {
        var curveBase = Curve;
        var isCoincident = curveBase.CoincidentStartPoints(curveToCompare);

        var startMidEndPoints = curveBase.GetStartMidEndPoints();
        var otherStartMidEndPoints = curveToCompare.GetStartMidEndPoints();

        // If the start points differ, the candidate's list is reversed so its end pairs with the
        // reference start; the middle entry stays in the middle.
        if (!isCoincident) otherStartMidEndPoints.Reverse();

        var pointsCoincide = new List<bool>();
        for (var i = 0; i < startMidEndPoints.Count; i++)
        {
            var point = startMidEndPoints[i];
            var otherPoint = otherStartMidEndPoints[i];
            var isXyzAlmostEqual = point.IsAlmostEqualTo(otherPoint);
            pointsCoincide.Add(isXyzAlmostEqual);
        }

        // All three point pairs must agree, so a single mismatch fails the comparison.
        return pointsCoincide.All(p => p);
    }
}
