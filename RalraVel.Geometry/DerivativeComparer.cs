/*
 * Tests whether a candidate curve runs the same way as a reference curve by comparing their
 * first-derivative vectors at the start, middle and end.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RalraVel.Core;
using RalraVel.Geometry;

internal sealed class DerivativeComparer : ICurveComparer
{
    private readonly Curve _curve;

    private readonly List<double> _normalizedParameters = new()
    {
        0,
        NodeSettings.MidPointParameterNormalized,
        1.0
    };

    internal DerivativeComparer(Curve curve)
    {
        _curve = curve;
    }

    public Curve Curve => _curve;

    public bool Evaluate(Autodesk.Revit.DB.Curve curveToCompare)
    {
        var baseCurve = Curve;
        var coincidentStartPoints = baseCurve.CoincidentStartPoints(curveToCompare);
        var testCurve = curveToCompare;
        // When the start points differ, the candidate is reversed so that a curve drawn
        // end-to-start can still match.
        if (!coincidentStartPoints) testCurve = curveToCompare.CreateReversed();

        foreach (var parameter in _normalizedParameters)
        {
            // BasisX holds the first derivative, so both its direction and its magnitude must
            // agree within tolerance.
            var basisX = baseCurve.ComputeDerivatives(parameter, true).BasisX;
            var otherBasisX = testCurve.ComputeDerivatives(parameter, true).BasisX;

            if (!basisX.IsAlmostEqualTo(otherBasisX))
                return false;
        }

        return true;
    }
}
