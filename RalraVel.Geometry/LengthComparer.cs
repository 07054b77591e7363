/*
 * Accepts a candidate curve when its length differs from the reference curve's length by less than
 * NodeSettings.ZeroTolerance.
 */
using System;
using Autodesk.Revit.DB;
using RalraVel.Core;

internal sealed class LengthComparer : ICurveComparer
{
    private readonly Curve _curve;
    private readonly double _tolerance = NodeSettings.ZeroTolerance;

    internal LengthComparer(Curve curve)
    {
        _curve = curve;
    }

    public Curve Curve => _curve;

    public bool Evaluate(Autodesk.Revit.DB.Curve curveToCompare)
    {
        // The test is strictly less-than, so a difference exactly equal to the tolerance fails.
        var lengthsAreCoincident = Math.Abs(Curve.Length - curveToCompare.Length) < _tolerance;
        return lengthsAreCoincident;
    }
}
