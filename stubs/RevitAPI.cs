// Stand-in for the Revit 2020 API (Autodesk.Revit.DB, .ApplicationServices, .Creation); not the real
// host. It holds the members that RalraVel calls, computed plainly: lengths in decimal feet, curves over
// a raw parameter range, solids as axis-aligned boxes, and a model that its caller makes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    using Autodesk.Revit.ApplicationServices;

    public enum UnitType
    {
        UT_Length,
    }

    public enum DisplayUnitType
    {
        DUT_METERS,
        DUT_CENTIMETERS,
        DUT_MILLIMETERS,
        DUT_DECIMETERS,
        DUT_DECIMAL_FEET,
        DUT_DECIMAL_INCHES,
    }

    public static class UnitUtils
    {
        // Decimal feet, the internal unit, in one display unit.
        private static double FeetPer(DisplayUnitType unit) => unit switch
        {
            DisplayUnitType.DUT_DECIMAL_FEET => 1,
            DisplayUnitType.DUT_DECIMAL_INCHES => 1 / 12.0,
            DisplayUnitType.DUT_METERS => 1 / 0.3048,
            DisplayUnitType.DUT_DECIMETERS => 0.1 / 0.3048,
            DisplayUnitType.DUT_CENTIMETERS => 0.01 / 0.3048,
            DisplayUnitType.DUT_MILLIMETERS => 0.001 / 0.3048,
            _ => throw new ArgumentException("Not a length unit.", nameof(unit)),
        };

        public static double Convert(double value, DisplayUnitType currentDisplayUnit, DisplayUnitType desiredDisplayUnit)
            => value * FeetPer(currentDisplayUnit) / FeetPer(desiredDisplayUnit);

        public static double ConvertToInternalUnits(double value, DisplayUnitType displayUnit) => value * FeetPer(displayUnit);

        public static double ConvertFromInternalUnits(double value, DisplayUnitType displayUnit) => value / FeetPer(displayUnit);
    }

    public class FormatOptions
    {
        public FormatOptions(DisplayUnitType displayUnits)
        {
            DisplayUnits = displayUnits;
        }

        public DisplayUnitType DisplayUnits { get; }
    }

    public class Units
    {
        private readonly FormatOptions length;

        public Units(DisplayUnitType lengthDisplayUnits)
        {
            length = new FormatOptions(lengthDisplayUnits);
        }

        // Length is the only unit type stood in for.
        public FormatOptions GetFormatOptions(UnitType unitType) => length;
    }

    public class Parameter
    {
        private readonly double internalValue;

        public Parameter(double internalValue, DisplayUnitType displayUnitType)
        {
            this.internalValue = internalValue;
            DisplayUnitType = displayUnitType;
        }

        public DisplayUnitType DisplayUnitType { get; }

        public double AsDouble() => internalValue;
    }

    public enum BuiltInCategory
    {
        OST_Lines,
        OST_Sheets,
        OST_GenericModel,
    }

    public enum BuiltInParameter
    {
        SHEET_NUMBER,
        SHEET_NAME,
    }

    public enum GraphicsStyleType
    {
        Projection,
    }

    // Only the two values that NodeSettings reads: 126 before Revit 2020 and the fallback 125.
    public enum ViewType
    {
        Fallback = 125,
        SystemsAnalysisReport = 126,
    }

    public enum ViewDuplicateOption
    {
        Duplicate,
        WithDetailing,
        AsDependent,
    }

    public enum CategoryType
    {
    }

    public enum SectionType
    {
    }

    public class ElementId
    {
        public ElementId(int id)
        {
            IntegerValue = id;
        }

        public int IntegerValue { get; }
    }

    public class Element
    {
    }

    public class GraphicsStyle : Element
    {
    }

    public class LinePatternElement : Element
    {
        // Built-in elements of the host carry fixed negative ids.
        private static readonly ElementId SolidPatternId = new ElementId(-3000010);

        public static ElementId GetSolidPatternId() => SolidPatternId;
    }

    public class Category
    {
        private readonly Dictionary<GraphicsStyleType, GraphicsStyle> styles =
            Enum.GetValues<GraphicsStyleType>().ToDictionary(t => t, t => new GraphicsStyle());

        public GraphicsStyle GetGraphicsStyle(GraphicsStyleType styleType) => styles[styleType];
    }

    public class Categories
    {
        private readonly Dictionary<BuiltInCategory, Category> categories =
            Enum.GetValues<BuiltInCategory>().ToDictionary(c => c, c => new Category());

        public Category this[BuiltInCategory category] => categories[category];
    }

    public class Settings
    {
        public Categories Categories { get; } = new Categories();
    }

    public class Family : Element
    {
        public Category FamilyCategory { get; internal set; }
    }

    public class Document
    {
        private readonly Units units;

        // A family document is made with its family's category; a project document without one.
        public Document(Application application, DisplayUnitType lengthDisplayUnits, BuiltInCategory? familyCategory = null)
        {
            // Revit gives Document no public constructor, but in this stub the caller builds the
            // model from an application, a length display unit and, for a family document, a
            // category.
            Application = application;
            units = new Units(lengthDisplayUnits);
            if (familyCategory != null)
            {
                OwnerFamily = new Family { FamilyCategory = Settings.Categories[familyCategory.Value] };
                FamilyCreate = new Creation.FamilyItemFactory();
            }
        }

        public Application Application { get; }

        public Settings Settings { get; } = new Settings();

        public Family OwnerFamily { get; }

        public bool IsFamilyDocument => OwnerFamily != null;

        public Creation.Document Create { get; } = new Creation.Document();

        public Creation.FamilyItemFactory FamilyCreate { get; }

        public bool IsValidObject { get; private set; } = true;

        public Units GetUnits() => units;

        // A closed document is no longer valid.
        public bool Close()
        {
            IsValidObject = false;
            return true;
        }
    }

    public class View : Element
    {
    }

    public class ViewSheet : View
    {
    }

    public class TableView : View
    {
    }

    public class Viewport : Element
    {
    }

    public class TableData
    {
    }

    public class RevitLinkInstance : Element
    {
    }

    public class XYZ
    {
        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static XYZ Zero { get; } = new XYZ(0, 0, 0);

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public static XYZ operator *(XYZ a, double factor) => new XYZ(a.X * factor, a.Y * factor, a.Z * factor);

        public double DotProduct(XYZ other) => X * other.X + Y * other.Y + Z * other.Z;

        public XYZ CrossProduct(XYZ other) => new XYZ(Y * other.Z - Z * other.Y, Z * other.X - X * other.Z, X * other.Y - Y * other.X);

        public double GetLength() => Math.Sqrt(DotProduct(this));

        // Within the host's default tolerance.
        public bool IsAlmostEqualTo(XYZ other) => (this - other).GetLength() <= 1e-9;

        public override string ToString() => $"({X}, {Y}, {Z})";
    }

    public class Outline
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            MinimumPoint = minimumPoint;
            MaximumPoint = maximumPoint;
        }

        public XYZ MinimumPoint { get; }

        public XYZ MaximumPoint { get; }
    }

    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; }

        public XYZ Max { get; set; }
    }

    public class Transform
    {
        public XYZ BasisX { get; internal set; }
    }

    public abstract class GeometryObject
    {
    }

    public enum SetComparisonResult
    {
        Disjoint,
        Overlap,
        Equal,
    }

    public class IntersectionResult
    {
        public XYZ XYZPoint { get; internal set; }
    }

    public class IntersectionResultArray
    {
        internal readonly List<IntersectionResult> Items = new();

        public int Size => Items.Count;

        public IntersectionResult get_Item(int index) => Items[index];
    }

    public abstract class Curve : GeometryObject
    {
        // Chords that stand for a curve other than a line when measuring and intersecting it.
        private const int Chords = 64;

        // The raw parameter range.
        protected double start;
        protected double end;

        public bool IsBound { get; private set; } = true;

        public virtual double Period => throw new InvalidOperationException("The curve is not cyclic.");

        public virtual double Length
        {
            get
            {
                // Sums chord lengths over Tessellate. This is exact for a line, which tessellates
                // to its two ends, and an arc overrides Length. The splines come out slightly
                // short, where Revit gives the curve's true length.
                var points = Tessellate();
                return Enumerable.Range(1, points.Count - 1).Sum(i => (points[i] - points[i - 1]).GetLength());
            }
        }

        // The point and the first derivative at a raw parameter.
        internal abstract XYZ PointAt(double parameter);

        internal abstract XYZ DerivativeAt(double parameter);

        public abstract Curve CreateReversed();

        private double Raw(double parameter, bool normalized) => normalized ? start + parameter * (end - start) : parameter;

        public XYZ Evaluate(double parameter, bool normalized) => PointAt(Raw(parameter, normalized));

        /// <summary>
        /// Revit's transform also holds the point as Origin and the second and third derivatives as
        /// BasisY and BasisZ, but this stub sets BasisX alone.
        /// </summary>
        public Transform ComputeDerivatives(double parameter, bool normalized)
            => new Transform { BasisX = DerivativeAt(Raw(parameter, normalized)) };

        public void MakeBound(double startParameter, double endParameter)
        {
            start = startParameter;
            end = endParameter;
            IsBound = true;
        }

        public void MakeUnbound() => IsBound = false;

        // Points at even steps of the parameter, from start to end.
        internal virtual IList<XYZ> Tessellate()
            => Enumerable.Range(0, Chords + 1).Select(i => Evaluate((double)i / Chords, true)).ToList();

        public SetComparisonResult Intersect(Curve curve) => Intersect(curve, out _);

        // Equal when both run through the same points; else the points where their chords meet.
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = new IntersectionResultArray();
            var steps = Enumerable.Range(0, 9).Select(i => i / 8.0).ToList();
            // Only whole-curve coincidence counts as Equal here, tested at nine normalized samples
            // in both directions. A line lying along part of another has parallel chords that
            // never meet, so it gives Disjoint, while Revit reports the shared part as Subset or
            // Superset.
            if (steps.All(t => Evaluate(t, true).IsAlmostEqualTo(curve.Evaluate(t, true)))
                || steps.All(t => Evaluate(t, true).IsAlmostEqualTo(curve.Evaluate(1 - t, true))))
            {
                return SetComparisonResult.Equal;
            }

            var points = Tessellate();
            var otherPoints = curve.Tessellate();
            for (var i = 1; i < points.Count; i++)
            {
                for (var j = 1; j < otherPoints.Count; j++)
                {
                    var point = Meet(points[i - 1], points[i], otherPoints[j - 1], otherPoints[j]);
                    if (point != null && !resultArray.Items.Any(r => r.XYZPoint.IsAlmostEqualTo(point)))
                        resultArray.Items.Add(new IntersectionResult { XYZPoint = point });
                }
            }

            return resultArray.Size > 0 ? SetComparisonResult.Overlap : SetComparisonResult.Disjoint;
        }

        // The point where segments a0-a1 and b0-b1 meet, or null; parallel segments give none.
        private static XYZ Meet(XYZ a0, XYZ a1, XYZ b0, XYZ b1)
        {
            const double eps = 1e-9;
            var u = a1 - a0;
            var v = b1 - b0;
            var w = b0 - a0;
            var normal = u.CrossProduct(v);
            var squared = normal.DotProduct(normal);
            if (squared < eps * eps)
                return null;

            var s = w.CrossProduct(v).DotProduct(normal) / squared;
            var t = w.CrossProduct(u).DotProduct(normal) / squared;
            if (s < -eps || s > 1 + eps || t < -eps || t > 1 + eps)
                return null;

            var point = a0 + u * s;
            return point.IsAlmostEqualTo(b0 + v * t) ? point : null;
        }
    }

    public class Line : Curve
    {
        private readonly XYZ origin;
        private readonly XYZ direction;

        private Line(XYZ origin, XYZ direction, double length)
        {
            this.origin = origin;
            this.direction = direction;
            end = length;
        }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            // Revit throws when the endpoints are closer than the short-curve tolerance, but this
            // stub makes no check. Coincident points give a length of 0 and a direction of NaN
            // values.
            var length = (endpoint2 - endpoint1).GetLength();
            return new Line(endpoint1, (endpoint2 - endpoint1) * (1 / length), length);
        }

        internal override XYZ PointAt(double parameter) => origin + direction * parameter;

        internal override XYZ DerivativeAt(double parameter) => direction;

        public override Curve CreateReversed() => CreateBound(Evaluate(1, true), Evaluate(0, true));

        internal override IList<XYZ> Tessellate() => new[] { Evaluate(0, true), Evaluate(1, true) };
    }

    public class Arc : Curve
    {
        private readonly XYZ center;
        private readonly double radius;
        private readonly XYZ xAxis;
        private readonly XYZ yAxis;

        private Arc(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            this.center = center;
            this.radius = radius;
            this.xAxis = xAxis;
            this.yAxis = yAxis;
            start = startAngle;
            end = endAngle;
        }

        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
            => new Arc(center, radius, startAngle, endAngle, xAxis, yAxis);

        public override double Period => 2 * Math.PI;

        public override double Length => radius * (end - start);

        internal override XYZ PointAt(double parameter)
            => center + (xAxis * Math.Cos(parameter) + yAxis * Math.Sin(parameter)) * radius;

        internal override XYZ DerivativeAt(double parameter)
            => (yAxis * Math.Cos(parameter) - xAxis * Math.Sin(parameter)) * radius;

        // Starts at this arc's end and turns the other way.
        public override Curve CreateReversed()
            => new Arc(center, radius, 0, end - start, (PointAt(end) - center) * (1 / radius), DerivativeAt(end) * (-1 / radius));
    }

    public abstract class Ellipse : Curve
    {
    }

    // Cubic Bezier pieces joined end to end: piece i has the control points 3i to 3i + 3 and the raw
    // parameters i to i + 1.
    internal static class Bezier
    {
        private static (int First, double U) Piece(XYZ[] points, double parameter)
        {
            var piece = Math.Clamp((int)Math.Floor(parameter), 0, (points.Length - 1) / 3 - 1);
            return (3 * piece, parameter - piece);
        }

        internal static XYZ PointAt(XYZ[] p, double parameter)
        {
            var (k, u) = Piece(p, parameter);
            var v = 1 - u;
            return p[k] * (v * v * v) + p[k + 1] * (3 * v * v * u) + p[k + 2] * (3 * v * u * u) + p[k + 3] * (u * u * u);
        }

        internal static XYZ DerivativeAt(XYZ[] p, double parameter)
        {
            var (k, u) = Piece(p, parameter);
            var v = 1 - u;
            return (p[k + 1] - p[k]) * (3 * v * v) + (p[k + 2] - p[k + 1]) * (6 * v * u) + (p[k + 3] - p[k + 2]) * (3 * u * u);
        }
    }

    public class HermiteSpline : Curve
    {
        internal readonly XYZ[] BezierPoints;

        private HermiteSpline(XYZ[] bezierPoints)
        {
            BezierPoints = bezierPoints;
            end = (bezierPoints.Length - 1) / 3;
        }

        // Tangents come from the neighbouring points, one-sided at the two ends.
        public static HermiteSpline Create(IList<XYZ> controlPoints, bool periodic)
        {
            // Revit also builds periodic Hermite splines, but this stub throws for them.
            if (periodic)
                throw new NotSupportedException("Only non-periodic Hermite splines are stood in for.");

            var last = controlPoints.Count - 1;
            var tangents = Enumerable.Range(0, last + 1)
                .Select(i => (controlPoints[Math.Min(i + 1, last)] - controlPoints[Math.Max(i - 1, 0)]) * (i == 0 || i == last ? 1 : 0.5))
                .ToList();
            var bezierPoints = new List<XYZ> { controlPoints[0] };
            for (var i = 0; i < last; i++)
            {
                bezierPoints.Add(controlPoints[i] + tangents[i] * (1 / 3.0));
                bezierPoints.Add(controlPoints[i + 1] - tangents[i + 1] * (1 / 3.0));
                bezierPoints.Add(controlPoints[i + 1]);
            }

            return new HermiteSpline(bezierPoints.ToArray());
        }

        internal override XYZ PointAt(double parameter) => Bezier.PointAt(BezierPoints, parameter);

        internal override XYZ DerivativeAt(double parameter) => Bezier.DerivativeAt(BezierPoints, parameter);

        public override Curve CreateReversed() => new HermiteSpline(BezierPoints.AsEnumerable().Reverse().ToArray());
    }

    public class NurbSpline : Curve
    {
        private readonly XYZ[] controlPoints;

        private NurbSpline(XYZ[] controlPoints)
        {
            this.controlPoints = controlPoints;
            end = (controlPoints.Length - 1) / 3;
        }

        // The cubic NURBS of the same shape: the spline's Bezier control points, each piece's knots
        // repeated three times.
        public static NurbSpline Create(HermiteSpline hermiteSpline) => new NurbSpline(hermiteSpline.BezierPoints);

        internal override XYZ PointAt(double parameter) => Bezier.PointAt(controlPoints, parameter);

        internal override XYZ DerivativeAt(double parameter) => Bezier.DerivativeAt(controlPoints, parameter);

        public override Curve CreateReversed() => new NurbSpline(controlPoints.AsEnumerable().Reverse().ToArray());
    }

    public class CurveElement : Element
    {
        public CurveElement(Curve geometryCurve)
        {
            GeometryCurve = geometryCurve;
        }

        public Curve GeometryCurve { get; }
    }

    public enum SolidCurveIntersectionMode
    {
        CurveSegmentsInside,
        CurveSegmentsOutside,
    }

    public class SolidCurveIntersectionOptions
    {
        public SolidCurveIntersectionMode ResultType { get; set; }
    }

    public class SolidCurveIntersection
    {
        private readonly List<Curve> segments;

        internal SolidCurveIntersection(List<Curve> segments)
        {
            this.segments = segments;
        }

        public int SegmentCount => segments.Count;

        public Curve GetCurveSegment(int index) => segments[index];
    }

    public enum TessellatedShapeBuilderTarget
    {
        AnyGeometry,
    }

    public enum TessellatedShapeBuilderFallback
    {
    }

    // An axis-aligned box between two corners.
    public class Solid : GeometryObject
    {
        private readonly XYZ min;
        private readonly XYZ max;

        internal Solid(XYZ min, XYZ max)
        {
            this.min = min;
            this.max = max;
        }

        public double Volume => (max.X - min.X) * (max.Y - min.Y) * (max.Z - min.Z);

        // Clips a line against the box; other curve types are not stood in for.
        public SolidCurveIntersection IntersectWithCurve(Curve curve, SolidCurveIntersectionOptions options)
        {
            if (!(curve is Line))
                throw new NotSupportedException("The stand-in solid cuts lines only.");

            var from = curve.Evaluate(0, true);
            var along = curve.Evaluate(1, true) - from;
            double enter = 0, leave = 1;
            foreach (var (p, d, low, high) in new[] { (from.X, along.X, min.X, max.X), (from.Y, along.Y, min.Y, max.Y), (from.Z, along.Z, min.Z, max.Z) })
            {
                if (d == 0)
                {
                    if (p < low || p > high)
                        leave = -1;
                    continue;
                }

                enter = Math.Max(enter, Math.Min((low - p) / d, (high - p) / d));
                leave = Math.Min(leave, Math.Max((low - p) / d, (high - p) / d));
            }

            var ranges = options.ResultType == SolidCurveIntersectionMode.CurveSegmentsInside
                ? new[] { (enter, leave) }
                : enter < leave ? new[] { (0.0, enter), (leave, 1.0) } : new[] { (0.0, 1.0) };
            return new SolidCurveIntersection(ranges
                .Where(r => r.Item2 - r.Item1 > 1e-9)
                .Select(r => (Curve)Line.CreateBound(from + along * r.Item1, from + along * r.Item2))
                .ToList());
        }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        public Application(string versionNumber)
        {
            VersionNumber = versionNumber;
        }

        public string VersionNumber { get; }

        // The host's fixed shortest curve length, 1/32 inch in feet.
        public double ShortCurveTolerance => 1 / 384.0;
    }
}

namespace Autodesk.Revit.Creation
{
    public abstract class ItemFactoryBase
    {
    }

    public class Document : ItemFactoryBase
    {
    }

    public class FamilyItemFactory : ItemFactoryBase
    {
    }
}
