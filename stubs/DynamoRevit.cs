// Stand-in for Dynamo for Revit: geometry conversion, element wrappers and the document manager; not
// the real host. Conversion keeps coordinates as they are (Dynamo units taken as feet) and handles
// lines and box solids.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Proto = Autodesk.DesignScript.Geometry;

namespace Revit.GeometryConversion
{
    public static class GeometryConversionExtensions
    {
        public static XYZ ToXyz(this Proto.Point point) => new XYZ(point.X, point.Y, point.Z);

        public static Proto.Point ToPoint(this XYZ xyz) => Proto.Point.ByCoordinates(xyz.X, xyz.Y, xyz.Z);

        public static Curve ToRevitType(this Proto.Curve curve) => curve is Proto.Line line
            ? Line.CreateBound(line.StartPoint.ToXyz(), line.EndPoint.ToXyz())
            : throw new NotSupportedException("The stand-in converts lines only.");

        public static Proto.Curve ToProtoType(this Curve curve, bool performHostUnitConversion) => curve is Line
            ? Proto.Line.ByStartPointEndPoint(curve.Evaluate(0, true).ToPoint(), curve.Evaluate(1, true).ToPoint())
            : throw new NotSupportedException("The stand-in converts lines only.");

        // A box with no volume fails, as the host's shape builder does.
        public static IList<GeometryObject> ToRevitType(this Proto.Solid solid, TessellatedShapeBuilderTarget target, TessellatedShapeBuilderFallback fallback)
        {
            if (!(solid is Proto.Cuboid box))
                throw new NotSupportedException("The stand-in converts box solids only.");

            var revitSolid = new Solid(box.LowPoint.ToXyz(), box.HighPoint.ToXyz());
            if (revitSolid.Volume <= 0)
                throw new InvalidOperationException("The shape builder could not make a solid.");

            return new List<GeometryObject> { revitSolid };
        }
    }
}

namespace Revit.Elements
{
    public abstract class Element
    {
        public Autodesk.Revit.DB.Element InternalElement { get; protected set; }
    }

    public class CurveElement : Element
    {
        public CurveElement(Autodesk.Revit.DB.CurveElement curveElement)
        {
            InternalElement = curveElement;
        }
    }

    public class ImportInstance : Element
    {
    }

    public class Level : Element
    {
    }
}

namespace Revit.Elements.Views
{
    public class View : Revit.Elements.Element
    {
    }
}

namespace RevitServices.Persistence
{
    public class DocumentManager
    {
        public static DocumentManager Instance { get; } = new DocumentManager();

        // The model open in the host; the caller sets it here.
        public Document CurrentDBDocument { get; set; }
    }
}
