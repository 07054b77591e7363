/*
 * Collects the constants used across the nodes: a forge type id, version thresholds that
 * NodeServices compares with the running Revit version, numeric casts to a view type and a
 * built-in parameter, common categories and parameters, and the ordered list of duplicate options.
 */
namespace RalraVel.Core
{
    using Autodesk.DesignScript.Runtime;
    using Autodesk.Revit.DB;

    public class NodeSettings
    {
        public const string LengthForgeId = "autodesk.spec.aec:length-1.0.0";
        /// <summary>
        /// Half of the normalized 0 to 1 curve parameter range, which is its midpoint.
        /// </summary>
        public const double MidPointParameterNormalized = 0.5;
        public const double ZeroTolerance = 0.0000003280839895;
        public const int RevitApiNewUnitsVersion = 2021;
        public const int RevitApiNewViewTypeVersion = 2020;
        public const int SystemsAnalysisReportInt = 126;
        public const ViewType ViewTypeFallBack = (ViewType)125;
        public const BuiltInParameter ImportInstanceNameParameter = (BuiltInParameter)(-1007700);
        public const BuiltInParameter SheetNumberParameter = BuiltInParameter.SHEET_NUMBER;
        public const BuiltInParameter SheetNameParameter = BuiltInParameter.SHEET_NAME;
        public const BuiltInCategory LineCategory = BuiltInCategory.OST_Lines;
        public const BuiltInCategory SheetsCategory = BuiltInCategory.OST_Sheets;
        public const GraphicsStyleType ProjectionGraphicsStyleType = GraphicsStyleType.Projection;
        /// <summary>
        /// Declared static readonly because an array cannot be a constant; the order is Duplicate,
        /// WithDetailing, AsDependent.
        /// </summary>
        public static readonly ViewDuplicateOption[] DuplicateOptionList = new[]
        {
            ViewDuplicateOption.Duplicate,
            ViewDuplicateOption.WithDetailing,
            ViewDuplicateOption.AsDependent,
        };
    }
}
