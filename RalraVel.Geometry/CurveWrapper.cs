/*
 * Plain holder pairing a curve of any type with the Revit curve used to compare it during
 * duplicate processing.
 */
using Autodesk.Revit.DB;
using RalraVel.Core;

namespace RalraVel.Geometry;

public class CurveWrapper<TCurve> : ICurveWrapper<TCurve>
{
    private Curve _revitCurve;
    private TCurve _curve;

    public Curve RevitCurve
    {
        get => _revitCurve;
        set => _revitCurve = value;
    }

    public TCurve Curve
    {
        get => _curve;
        set => _curve = value;
    }
}
