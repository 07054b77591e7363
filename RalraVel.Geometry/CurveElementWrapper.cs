using Autodesk.Revit.DB;
using RalraVel.Core;
using Revit.Elements;
using CurveElement = Revit.Elements.CurveElement;

namespace RalraVel.Geometry;

public class CurveElementWrapper : ICurveWrapper<CurveElement>
{
    private Curve _revitCurve;
    private CurveElement _curve;

    public CurveElementWrapper(CurveElement curve)
    {
        Curve = curve;
        // The wrapped element's internal element must be a Revit curve element; any other element
        // throws here.
        RevitCurve = curve.GetCurve();
    }

    public Curve RevitCurve
    {
        get => _revitCurve;
        set => _revitCurve = value;
    }

    public CurveElement Curve
    {
        get => _curve;
        set => _curve = value;
    }
}
