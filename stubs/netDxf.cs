// Stand-in for netDxf, which no registry reachable here serves; not the real library. It holds only
// the drawing's insertion units that the conversions read.
namespace netDxf
{
    public class DxfDocument
    {
        public DrawingVariables DrawingVariables { get; } = new DrawingVariables();
    }

    public class DrawingVariables
    {
        public Units.DrawingUnits InsUnits { get; set; }
    }
}

namespace netDxf.Units
{
    /// <summary>
    /// The DXF $INSUNITS codes.
    /// </summary>
    public enum DrawingUnits
    {
        Unitless = 0,
        Inches = 1,
        Feet = 2,
        Millimeters = 4,
        Centimeters = 5,
        Meters = 6,
        Decimeters = 14,
    }
}
