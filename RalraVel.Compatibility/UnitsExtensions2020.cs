/*
 * Treats a double as a length in the document's current length display unit and converts it to
 * internal feet, e.g. 304.8 with millimeter display gives 1.0.
 */
using Autodesk.Revit.DB;

namespace RalraVel.Compatibility
{
    public static class UnitsExtensions2020
    {
        public static double ConvertToInternalUnits2020(this double displayUnitValue, Document document)
        {
            DisplayUnitType displayUnits = document.GetUnits().GetFormatOptions(UnitType.UT_Length).DisplayUnits;
            return UnitUtils.ConvertToInternalUnits(displayUnitValue, displayUnits);
        }
    }
}
