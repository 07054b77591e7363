/*
 * Derives scale factors for DXF drawings in Revit: the DXF header's insertion-unit setting is
 * mapped to a Revit length display unit, then one unit of it is converted either to the document's
 * length display unit or to Revit internal units. Both public methods share that same mapping.
 */
using System;
using System.Text;
using Autodesk.Revit.DB;


namespace RalraVel.Compatibility
{
    public class DXFUnitsConversion2020
    {
        public static double GetDisplayUnitConversionMultiplier(Document doc, netDxf.DxfDocument dxfDoc)
        {
            var fromUnits = GetMatchingRevitDisplayUnitType(dxfDoc.DrawingVariables.InsUnits);
            var toUnits = doc.GetUnits().GetFormatOptions(UnitType.UT_Length).DisplayUnits;
            // Converting 1 yields a per-unit factor, e.g. a DXF in meters with a document
            // displaying millimeters gives 1000.
            return UnitUtils.Convert(1, fromUnits, toUnits);
        }

        public static double GetInternalUnitConversionMultiplier(netDxf.DxfDocument dxfDoc)
        {
            var fromUnits = GetMatchingRevitDisplayUnitType(dxfDoc.DrawingVariables.InsUnits);
            // Revit internal lengths are feet, so an inch-based DXF gives 1/12, about 0.0833.
            return UnitUtils.ConvertToInternalUnits(1, fromUnits);
        }

        static DisplayUnitType GetMatchingRevitDisplayUnitType(netDxf.Units.DrawingUnits dxfDrawingUnit)
        {
            switch (dxfDrawingUnit) 
            {
                case netDxf.Units.DrawingUnits.Centimeters:
                    return DisplayUnitType.DUT_CENTIMETERS;
                case netDxf.Units.DrawingUnits.Meters:
                    return DisplayUnitType.DUT_METERS;
                case netDxf.Units.DrawingUnits.Millimeters:
                    return DisplayUnitType.DUT_MILLIMETERS;
                case netDxf.Units.DrawingUnits.Decimeters:
                    return DisplayUnitType.DUT_DECIMETERS;

                case netDxf.Units.DrawingUnits.Inches:
                    return DisplayUnitType.DUT_DECIMAL_INCHES; 
                case netDxf.Units.DrawingUnits.Feet:
                    return DisplayUnitType.DUT_DECIMAL_FEET;

                // Any other DXF unit value is treated as millimeters.
                default:
                    return DisplayUnitType.DUT_MILLIMETERS;
            }
        }
    }
}
