/*
 * Reads a parameter's stored internal double and converts it into that parameter's own display
 * unit.
 */
using Autodesk.Revit.DB;

namespace RalraVel.Compatibility
{
    public static class ParameterExtensions2020
    {
        public static double ConvertToDisplayUnits2020(this Parameter parameter)
        {
            return UnitUtils.ConvertFromInternalUnits(parameter.AsDouble(), parameter.DisplayUnitType);
        }
    }
}
