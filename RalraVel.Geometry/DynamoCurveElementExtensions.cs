using Autodesk.Revit.DB;
using Revit.Elements;
using CurveElement = Revit.Elements.CurveElement;

namespace RalraVel.Geometry;

public static class DynamoCurveElementExtensions
{
    /// <summary>
    /// Gets the Revit curve geometry of a curve element
    /// </summary>
    /// <param name="curveElement">The element which has a curve geometry making it up.</param>
    public static Autodesk.Revit.DB.Curve GetCurve(this CurveElement curveElement)
    {
        // The cast throws when the internal element is not a Revit curve element.
        var revitCurveElement = (Autodesk.Revit.DB.CurveElement)curveElement.InternalElement;
        return revitCurveElement.GeometryCurve;
    }
}
