/*
 * Small helpers on Revit curves used by the curve comparers: exact type checks, sampling start,
 * mid and end points by normalized parameter, start-point coincidence, and bounding an unbound
 * curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalraVel.Core;

namespace RalraVel.Geometry;

public static class CurveExtensions
{
    /// <summary>
    /// Compares exact runtime types, so a subclass of a listed type does not match.
    /// </summary>
    public static bool IsTypeOf(this Autodesk.Revit.DB.Curve curve, Type[] types)
    {
        return types.Any(t => curve.GetType() == t);
    }

    public static List<XYZ> GetStartMidEndPoints(this Autodesk.Revit.DB.Curve curve)
    {
        return new List<XYZ>
        {
            curve.Evaluate(0, true),
            curve.Evaluate(NodeSettings.MidPointParameterNormalized, true),
            curve.Evaluate(1, true),
        };
    }

    public static NurbSpline CreateNurbsCurve(this HermiteSpline crvHermite)
    {
        return NurbSpline.Create(crvHermite);
    }

    public static bool CoincidentStartPoints(this Autodesk.Revit.DB.Curve curve, Autodesk.Revit.DB.Curve otherCurve)
    {
        var startPtRef = curve.Evaluate(0, true);
        var startPtOther = otherCurve.Evaluate(0, true);

        return startPtRef.IsAlmostEqualTo(startPtOther);
    }

    /// <summary>
    /// An unbound curve is bounded over one period; if reading Period throws, the curve length is
    /// used as the parameter range instead.
    /// </summary>
    public static void MakeCurveBound(this Autodesk.Revit.DB.Curve curve)
    {
        if (!curve.IsBound)
        {
            double period;
            try
            {
                period = curve.Period;
            }
            catch
            {
                period = curve.Length;
            }

            curve.MakeBound(0, period);
        }
    }
}
