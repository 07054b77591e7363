/*
 * Declares the enums and contracts shared by the node code: curve kinds, a rotation sign, a view
 * hierarchy, and interfaces for bounding box filters, curve comparison, intersection results, link
 * transforms, schedule extraction, and sheet and view duplication. The interfaces carry only
 * properties and method signatures, so the behaviour lives in whatever implements them. The
 * duplication contracts point at one another: a sheet entry holds its owning cache, the views on
 * it and a validator, and each view entry holds a duplicator, a validator and a type key. Revit's
 * View is aliased so it does not clash with the Dynamo wrapper view used in the import instance
 * report.
 */
namespace RalraVel.Core
{
    using Autodesk.DesignScript.Runtime;
    using Autodesk.Revit.DB;
    using System.Collections.Generic;

    using View = Autodesk.Revit.DB.View;

    /// <summary>
    /// The attribute keeps these enums out of the Dynamo node library while they stay public for
    /// the rest of the code.
    /// </summary>
    [IsVisibleInDynamoLibrary(false)]
    public enum CurveElementType
    {
        ModelCurves,
        DetailCurves,
        SymbolicCurves,
        ProtoCurves,
    }

    [IsVisibleInDynamoLibrary(false)]
    public enum RotationDirection
    {
        /// <summary>
        /// The members carry opposite signs, 1 and -1, so an int cast of either gives plus or minus
        /// one, and renumbering them changes any arithmetic done with that cast.
        /// </summary>
        Clockwise = 1,
        AntiClockwise = -1,
    }

    [IsVisibleInDynamoLibrary(false)]
    public enum ViewHierarchy
    {
        Independent,
        Parent,
        Dependent,
    }

    /// <summary>
    /// The out modifier makes the factory covariant, so a factory producing a derived filter type
    /// can be assigned where one producing its base type is expected.
    /// </summary>
    public interface IBoundingBoxFilterFactory<out TQuickFilter>
    {
        double Tolerance { get; }

        TQuickFilter CreateFilter(Outline outline);
    }

    public interface ICurveComparer
    {
        Curve Curve { get; }

        bool Evaluate(Curve curveToCompare);
    }

    /// <summary>
    /// Groups one kept curve with the curves matched against it; UniqueCurve can be replaced, while
    /// Duplicates is read-only and grows through AddDuplicate.
    /// </summary>
    public interface ICurveDuplicatesResult<TCurve>
    {
        TCurve UniqueCurve { get; set; }

        List<TCurve> Duplicates { get; }

        void AddDuplicate(TCurve curve);
    }

    /// <summary>
    /// Works on Dynamo geometry for the solid, the curve and its segments, unlike IIntersector,
    /// which uses Revit solids and outlines.
    /// </summary>
    public interface ICurveSolidIntersectionResult
    {
        Autodesk.DesignScript.Geometry.Solid Solid { get; set; }

        Autodesk.DesignScript.Geometry.Curve Curve { get; set; }

        List<Autodesk.DesignScript.Geometry.Curve> CurveSegments { get; set; }

        bool FailedToConvert { get; set; }
    }

    public interface ICurveValidator
    {
        IList<ViewType> InvalidViewTypes { get; }

        IList<BuiltInCategory> InvalidFamilyBuiltInCategoryTypes { get; }

        IList<CategoryType> InvalidFamilyCategoryTypes { get; }

        CurveElementType CurveElementType { get; }

        bool SupportsAdaptiveComponents { get; }
    }

    public interface ICurveWrapper<TCurve>
    {
        Curve RevitCurve { get; }

        TCurve Curve { get; }
    }

    public interface IDocumentAttributes
    {
        Document DocumentToReport { get; set; }
    }

    public interface IDuplicationOptionCollection
    {
        IDuplicationOptionItem Select(ViewDuplicateOption option, IReportLogger reportLogger);
    }

    public interface IDuplicationOptionItem
    {
        ViewDuplicateOption DuplicationOption { get; }

        bool IsSelectable { get; set; }

        string Name { get; }
    }

    public interface IDuplicationValidator
    {
        string ErrorMessage { get; set; }

        bool HasError { get; }

        bool Validate();
    }

    public interface IElementIntersector : IIntersector
    {
        bool SameElement(ISurroundingElementResult surroundingElementResult);
    }

    public interface IImportInstanceReport
    {
        Revit.Elements.ImportInstance ImportInstance { get; }

        Revit.Elements.Level LevelHost { get; }

        Revit.Elements.Views.View OwnerView { get; }

        string WorksetName { get; }

        string Path { get; }

        string LinkStatus { get; }

        bool IsLinked { get; }
    }

    public interface IInputValidation
    {
        string ErrorMessage { get; set; }

        bool IsValid();
    }

    public interface IIntersectingElementResult
    {
        Revit.Elements.Element Element { get; set; }

        IList<Revit.Elements.Element> IntersectingElements { get; set; }

        bool IsSupported { get; set; }
    }

    public interface IIntersectingSolidResult
    {
        Autodesk.DesignScript.Geometry.Solid Solid { get; set; }

        List<Revit.Elements.Element> IntersectingElements { get; set; }

        bool FailedToConvert { get; set; }
    }

    /// <summary>
    /// Intersects takes a surrounding element result, which may come from a linked model and then
    /// carries the link's attributes.
    /// </summary>
    public interface IIntersector
    {
        List<Solid> Solids { get; }

        Outline Outline { get; }

        bool Intersects(ISurroundingElementResult elementToCompare);
    }

    public interface ILinkInstanceAttributes
    {
        RevitLinkInstance LinkInstance { get; }

        Transform TotalTransform { get; }

        string Name { get; }

        int Id { get; }

        bool IsTransformedFromOrigin { get; }
    }

    public interface ILinkTransformType
    {
        Transform TotalTransform { get; }

        Transform RotationTransform { get; }

        Transform MirrorTransform { get; }

        Outline Outline { get; }

        XYZ XAxis { get; }

        XYZ YAxis { get; }

        XYZ Origin { get; }

        XYZ TargetOrigin { get; }

        RotationDirection RotationDirection { get; }

        bool ReflectedLinkTransform { get; }
    }

    /// <summary>
    /// Errors are gathered as plain strings and read back as a list; the duplication calls take
    /// this logger alongside the chosen duplicate option.
    /// </summary>
    public interface IReportLogger
    {
        void Add(string errorMessage);

        List<string> GetLogs();
    }

    public interface IScheduleDataExtractor
    {
        SectionType[] SectionTypes { get; }

        TableView ScheduleView { get; }

        TableData TableData { get; }

        bool HasHeaders { get; }
    }

    /// <summary>
    /// Besides holding the sheet entries, the cache exposes sheet numbers as a HashSet, so a number
    /// lookup is a set membership test and a repeated number is stored once.
    /// </summary>
    public interface ISheetCache : ICollection<ISheetData>, IEnumerable<ISheetData>
    {
        HashSet<string> ExistingSheetNumbers { get; }
    }

    /// <summary>
    /// Each entry links back to its owning cache through SheetCacheOwner and lists the views placed
    /// on it; IsSelected is its only settable member.
    /// </summary>
    public interface ISheetData
    {
        ISheetCache SheetCacheOwner { get; }

        ViewSheet Sheet { get; }

        ViewSheet SheetDuplicated { get; }

        ElementId Id { get; }

        List<IViewDuplicationData> ViewsOnSheet { get; }

        string NumberExisting { get; }

        string NumberNew { get; }

        IDuplicationValidator DuplicationValidator { get; }

        bool IsSelected { get; set; }

        void Duplicate();
    }

    public interface ISurroundingElementResult
    {
        Revit.Elements.Element Element { get; }

        ILinkInstanceAttributes LinkInstanceAttributes { get; }

        bool IsLinkElement { get; }
    }

    public interface ITextEditor
    {
        string Value { get; set; }
    }

    /// <summary>
    /// Enumerates pairs of an int and a name-to-view dictionary; Exists weighs a new name and an
    /// existing name against a sheet cache, while GetView and Add are keyed by a view type key.
    /// </summary>
    public interface IViewCache
    {
        IEnumerator<KeyValuePair<int, Dictionary<string, View>>> GetEnumerator();

        bool Exists(IViewTypeKey viewTypeKey, string newViewName, string existingViewName, ISheetCache sheetCache);

        View GetView(IViewTypeKey viewTypeKey, string viewName);

        void Add(IViewTypeKey viewTypeKey, View view);
    }

    public interface IViewDuplicationData
    {
        IViewportData ViewportData { get; }

        View ViewExisting { get; }

        IViewTypeKey TypeKey { get; }

        ViewHierarchy ViewHierarchy { get; }

        IViewDuplicator Duplicator { get; }

        IDuplicationValidator DuplicationValidator { get; }

        string NameExisting { get; }

        string NameNew { get; }

        bool IsReusableView();

        /// <summary>
        /// Shares its signature with IViewDuplicator.Process, taking the duplicate option and a
        /// report logger and returning the resulting Revit view.
        /// </summary>
        View Duplicate(ViewDuplicateOption duplicateOption, IReportLogger reportLogger);
    }

    public interface IViewDuplicator
    {
        View Process(ViewDuplicateOption duplicateOption, IReportLogger reportLogger);
    }

    public interface IViewTypeKey
    {
        int Id { get; }
    }

    public interface IViewportData
    {
        XYZ Location { get; }

        Viewport ExistingViewport { get; }
    }
}
