/*
 * Decides whether a candidate Revit curve matches a stored reference curve by requiring the
 * length, derivative and endpoint comparisons to all pass.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalraVel.Core;

internal sealed class CurveMatcher
{
    private readonly Curve _curve;

    public CurveMatcher(Curve curve)
    {
        _curve = curve;
    }
    
    public bool IsEquivalentTo(Autodesk.Revit.DB.Curve curveToCompare)
    {
        var curveComparers = new List<ICurveComparer>
        {
            new LengthComparer(_curve),
            new DerivativeComparer(_curve),
            new EndpointComparer(_curve),
        };


        // Every comparer runs even after one has failed, because all results are collected before
        // All is checked.
        var results = new List<bool>();
        foreach (var curveComparer in curveComparers)
        {
            results.Add(curveComparer.Evaluate(curveToCompare));
        }

        return results.All(r => r);
    }
}
