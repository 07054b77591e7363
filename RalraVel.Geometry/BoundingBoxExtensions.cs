/*
 * Converts bounding boxes from Revit and from DesignScript geometry into Revit outlines or into
 * min/max point arrays.
 */
using Autodesk.Revit.DB;
using Revit.GeometryConversion;
using BoundingBox = Autodesk.DesignScript.Geometry.BoundingBox;
using Outline = Autodesk.Revit.DB.Outline;
using Point = Autodesk.DesignScript.Geometry.Point;

namespace RalraVel.Geometry;

public static class BoundingBoxExtensions
{
    public static Outline BoundingBoxOutline(this BoundingBoxXYZ bb)
    {
        // A null box yields a degenerate outline collapsed at the origin rather than an exception.
        if (bb == null)
            return new Outline(XYZ.Zero, XYZ.Zero);

        return new Outline(bb.Min, bb.Max);
    }

    public static XYZ[] BoundingBoxMinMaxPoints(this BoundingBoxXYZ bb)
    {
        return new[] { bb.Min, bb.Max };
    }

    public static Outline GetOutline(this BoundingBox boundingBox)
    {
        var minPoint = boundingBox.MinPoint;
        var maxPoint = boundingBox.MaxPoint;
        var outline = new Outline(minPoint.ToXyz(), maxPoint.ToXyz());

        // The DesignScript points are disposable and serve only the conversion, so they are
        // disposed once the outline has been built.
        minPoint.Dispose();
        maxPoint.Dispose();

        return outline;
    }
}
