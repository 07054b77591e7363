/*
 * Converts a DesignScript solid into Revit geometry and keeps only the pieces that are Revit
 * solids.
 */
using System.Collections.Generic;
using Autodesk.DesignScript.Geometry;
using Revit.GeometryConversion;
using Solid = Autodesk.Revit.DB.Solid;

namespace RalraVel.Geometry;

public static class ProtoSolidExtensions
{
    public static List<Solid> ToRevitSolid(this Autodesk.DesignScript.Geometry.Solid element, Autodesk.Revit.DB.TessellatedShapeBuilderFallback action)
    {
        var revitGeometries = new List<Solid>();
        // Any conversion exception is swallowed and yields an empty list, so callers must read an
        // empty result as a failed or non-solid conversion.
        try
        {
            var revitGeometryList = element.ToRevitType(Autodesk.Revit.DB.TessellatedShapeBuilderTarget.AnyGeometry, action);
            foreach (var geometry in revitGeometryList)
            {
                // Geometry objects of any other type are dropped.
                var solid = geometry as Solid;
                if (solid != null) revitGeometries.Add(solid);
            }
        }
        catch
        {
            // ignored
        }

        return revitGeometries;
    }
}
