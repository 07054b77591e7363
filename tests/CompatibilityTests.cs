/*
 * Checks the 2020 unit conversions in RalraVel.Compatibility against the unit stub. One group of
 * tests covers multipliers that scale a DXF drawing's insertion unit to a model's length display
 * unit or to decimal feet. The other covers extension methods that move a value between internal
 * feet and a display unit. Each test builds its own model or drawing through the two helpers, so
 * no state is shared between them.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using netDxf;
using netDxf.Units;
using RalraVel.Compatibility;
using Xunit;

namespace RalraVel.Tests;

public class CompatibilityTests
{
    private static Document Model(DisplayUnitType lengthUnits) => new(new Application("2020"), lengthUnits);

    private static DxfDocument Drawing(DrawingUnits units)
    {
        var drawing = new DxfDocument();
        drawing.DrawingVariables.InsUnits = units;
        return drawing;
    }

    [Fact]
    public void GetDisplayUnitConversionMultiplier_ScalesADrawingUnitToTheModelDisplayUnit()
    {
        Assert.Equal(1000, DXFUnitsConversion2020.GetDisplayUnitConversionMultiplier(Model(DisplayUnitType.DUT_MILLIMETERS), Drawing(DrawingUnits.Meters)), 9);
        Assert.Equal(1 / 12.0, DXFUnitsConversion2020.GetDisplayUnitConversionMultiplier(Model(DisplayUnitType.DUT_DECIMAL_FEET), Drawing(DrawingUnits.Inches)), 12);
    }

    [Fact]
    public void GetInternalUnitConversionMultiplier_GivesFeetPerDrawingUnit()
    {
        Assert.Equal(1 / 12.0, DXFUnitsConversion2020.GetInternalUnitConversionMultiplier(Drawing(DrawingUnits.Inches)), 12);
    }

    [Fact]
    public void GetInternalUnitConversionMultiplier_ReadsAUnitlessDrawingAsMillimetres()
    {
        Assert.Equal(1 / 304.8, DXFUnitsConversion2020.GetInternalUnitConversionMultiplier(Drawing(DrawingUnits.Unitless)), 12);
    }

    [Fact]
    public void ConvertToDisplayUnits2020_GivesTheValueInTheParameterDisplayUnit()
    {
        // 3.280839895 feet is 1000 mm because one foot is 304.8 mm. The third argument of
        // Assert.Equal is the number of decimal places compared.
        Assert.Equal(1000, new Parameter(3.280839895, DisplayUnitType.DUT_MILLIMETERS).ConvertToDisplayUnits2020(), 6);
    }

    [Fact]
    public void ConvertToInternalUnits2020_ReadsTheValueInTheModelLengthDisplayUnit()
    {
        Assert.Equal(3.280839895, 1000.0.ConvertToInternalUnits2020(Model(DisplayUnitType.DUT_MILLIMETERS)), 9);
    }
}
