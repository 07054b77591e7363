/*
 * Returns true when a point is almost equal to at least one of the given points; an empty array
 * gives false, and every comparison runs even after a match.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RalraVel.Geometry;

public static class XyzExtensions
{
    public static bool CoincidenceStartEndPoints(this XYZ ptTest, XYZ[] ptCompareStartEnd)
    {
        var isCoincident = new List<bool>();

        for (var i = 0; i < ptCompareStartEnd.Length; i++)
        {
            isCoincident.Add(ptTest.IsAlmostEqualTo(ptCompareStartEnd[i]));
        }

        return isCoincident.Contains(true);
    }
}
