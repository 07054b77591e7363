/*
 * Groups wrapped curves into sets of geometric duplicates, producing one TResult per group that
 * holds a unique curve and the curves matched to it. Each pass takes one curve as the reference,
 * drains the rest of the stack comparing each curve through Revit's set comparison and a
 * CurveMatcher, and pushes back the unmatched ones for later passes. Each input curve ends up
 * either as a group's unique curve or as a duplicate in exactly one group.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RalraVel.Core;

namespace RalraVel.Geometry;

public class DuplicateCurveResultProcessor<TResult, TCurve>
    where TResult : ICurveDuplicatesResult<TCurve>, new()
{
    private List<ICurveWrapper<TCurve>> _wrappedCurves;

    private readonly Type[] _arcLikeTypes = { typeof(Ellipse), typeof(Arc) };
    private readonly Type[] _nurbSplineType = { typeof(NurbSpline) };

    public DuplicateCurveResultProcessor(List<ICurveWrapper<TCurve>> curves)
    {
        _wrappedCurves = curves;
    }

    private SetComparisonResult Intersect(Autodesk.Revit.DB.Curve curve, Autodesk.Revit.DB.Curve otherCurve)
    {
        return curve.Intersect(otherCurve);
    }

    private void PushCollectionOntoStack<T>(Stack<T> stack, IList<T> collection)
    {
        foreach (var item in collection)
            stack.Push(item);
    }

    /// <summary>
    /// For example, with input [A, B, C] where C equals A but not B, the first pass takes C as the
    /// reference, retries B and adds A as its duplicate; the second pass makes B unique with no
    /// duplicates.
    /// </summary>
    public List<TResult> Process()
    {
        var results = new List<TResult>();

        // A stack built from the list pops items in reverse input order, so the last curve becomes
        // the first reference.
        var wrappedCurveStack = new Stack<ICurveWrapper<TCurve>>(_wrappedCurves);
        while (wrappedCurveStack.Count > 0)
        {
            var uniqueWrappedCurve = wrappedCurveStack.Pop();
            var tUniqueCurve = uniqueWrappedCurve.Curve;
            var uniqueRevitCurve = uniqueWrappedCurve.RevitCurve;
            var curveMatcher = new CurveMatcher(uniqueRevitCurve);

            var uniqueCurveResult = new TResult
            {
                UniqueCurve = tUniqueCurve
            };
            var retryWrappedCurves = new List<ICurveWrapper<TCurve>>();

            // The inner loop empties the stack and restores the unmatched curves afterwards, so
            // each outer pass removes at least its reference curve and the loop ends.
            while (wrappedCurveStack.Count > 0)
            {
                var duplicateWrappedCurve = wrappedCurveStack.Pop();
                var tDupCurve = duplicateWrappedCurve.Curve;
                var dupRevitCurve = duplicateWrappedCurve.RevitCurve;

                var intersectResult = Intersect(uniqueRevitCurve, dupRevitCurve);

                var bothCurvesAreNurbSplines =
                    uniqueRevitCurve.IsTypeOf(_nurbSplineType) && dupRevitCurve.IsTypeOf(_nurbSplineType);

                // Curves that Revit reports as Equal count as duplicates directly, except that
                // arcs and ellipses must also pass CurveMatcher.
                if (intersectResult == SetComparisonResult.Equal)
                {
                    if (uniqueRevitCurve.IsTypeOf(_arcLikeTypes) && !curveMatcher.IsEquivalentTo(dupRevitCurve))
                        retryWrappedCurves.Add(duplicateWrappedCurve);
                    else
                        uniqueCurveResult.AddDuplicate(tDupCurve);
                }
                else if (intersectResult == SetComparisonResult.Overlap && bothCurvesAreNurbSplines)
                {
                    // Overlapping NURBS splines count as duplicates only when CurveMatcher finds
                    // their length, derivatives and endpoints equal.
                    if (curveMatcher.IsEquivalentTo(dupRevitCurve))
                        uniqueCurveResult.AddDuplicate(tDupCurve);
                    else
                        retryWrappedCurves.Add(duplicateWrappedCurve);
                }
                else
                {
                    // Any other result, such as disjoint curves or overlapping curves that are not
                    // both splines, leaves the curve for a later pass.
                    retryWrappedCurves.Add(duplicateWrappedCurve);
                }
            }

            retryWrappedCurves.ForEach(wc => wrappedCurveStack.Push(wc));
            results.Add(uniqueCurveResult);
        }

        return results;
    }
}
