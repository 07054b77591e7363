/*
 * Splits DesignScript curves into the parts that lie inside a DesignScript solid, or outside it
 * when inverted, using Revit's solid-curve intersection. The constructor converts the solid once
 * into a list of Revit solids and fixes the inside or outside mode. Intersect then converts and
 * bounds each curve, intersects it with every usable Revit solid, and wraps the collected segments
 * in one TResult per input curve.
 */
using System.Collections.Generic;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;
using RalraVel.Core;
using Revit.GeometryConversion;
using Curve = Autodesk.DesignScript.Geometry.Curve;
using Solid = Autodesk.DesignScript.Geometry.Solid;

namespace RalraVel.Geometry;

public class CurveSolidIntersector<TResult>
    where TResult : ICurveSolidIntersectionResult, new()
{
    private readonly IList<Autodesk.Revit.DB.Solid> _revitSolidList;
    private readonly Solid _protoSolid;
    private readonly SolidCurveIntersectionOptions _solidCurveIntersectionOptions;

    public CurveSolidIntersector(Solid solid, bool invert)
    {
        // ToRevitSolid swallows conversion exceptions and returns an empty list, which the results
        // later report through FailedToConvert.
        _revitSolidList = ProtoSolidExtensions.ToRevitSolid(solid, default(TessellatedShapeBuilderFallback));
        _protoSolid = solid;

        _solidCurveIntersectionOptions = new SolidCurveIntersectionOptions();
        var resultType = invert ? SolidCurveIntersectionMode.CurveSegmentsOutside : SolidCurveIntersectionMode.CurveSegmentsInside;
        _solidCurveIntersectionOptions.ResultType = resultType;
    }

    public IList<TResult> Intersect(IList<Curve> curves)
    {
        var output = new List<TResult>();

        foreach (var curve in curves)
        {
            var revitCurve = curve.ToRevitType();
            // The bounded curve is the one that gets intersected, so an unbound curve is limited
            // to one period or to its length.
            revitCurve.MakeCurveBound();

            var intersectedResults = new List<Curve>();
            foreach (var revitSolid in _revitSolidList)
            {
                // Null or zero-volume solids are skipped and add no segments.
                if (revitSolid == null || revitSolid.Volume <= 0)
                    continue;

                var solidCurveIntersection = revitSolid.IntersectWithCurve(revitCurve, _solidCurveIntersectionOptions);

                var segmentCount = solidCurveIntersection.SegmentCount;
                for (var i = 0; i < segmentCount; i++)
                {
                    var curveSegment = solidCurveIntersection.GetCurveSegment(i);
                    var protoCurveSegment = curveSegment.ToProtoType(true);
                    intersectedResults.Add(protoCurveSegment);
                }
            }

            // Each input curve yields exactly one result, in input order, even with an empty
            // segment list; FailedToConvert is true only when the solid produced no Revit solids
            // at all.
            var intersectionResult = new TResult
            {
                Solid = _protoSolid,
                Curve = curve,
                CurveSegments = intersectedResults,
                FailedToConvert = _revitSolidList.Count == 0
            };

            output.Add(intersectionResult);
        }

        return output;
    }
}
