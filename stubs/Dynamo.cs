// Stand-in for Dynamo's DesignScript libraries; not the real host. Points, lines, NURBS curves by
// control points, bounding boxes and box solids, held as plain coordinates.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DesignScript.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class IsVisibleInDynamoLibraryAttribute : Attribute
    {
        public IsVisibleInDynamoLibraryAttribute(bool visible)
        {
            Visible = visible;
        }

        public bool Visible { get; }
    }
}

namespace Autodesk.DesignScript.Geometry
{
    public class Point : IDisposable
    {
        private Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Point ByCoordinates(double x, double y, double z) => new Point(x, y, z);

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        // Holds no native geometry, so there is nothing to free.
        public void Dispose()
        {
        }
    }

    public abstract class Curve
    {
    }

    public class Line : Curve
    {
        public static Line ByStartPointEndPoint(Point startPoint, Point endPoint) => new Line { StartPoint = startPoint, EndPoint = endPoint };

        public Point StartPoint { get; private init; }

        public Point EndPoint { get; private init; }
    }

    public class NurbsCurve : Curve
    {
        private readonly Point[] controlPoints;

        private NurbsCurve(Point[] controlPoints, int degree)
        {
            this.controlPoints = controlPoints;
            Degree = degree;
        }

        public static NurbsCurve ByControlPoints(IEnumerable<Point> points, int degree) => new NurbsCurve(points.ToArray(), degree);

        public int Degree { get; }

        public Point[] ControlPoints() => controlPoints.ToArray();
    }

    public class BoundingBox
    {
        public static BoundingBox ByCorners(Point min, Point max) => new BoundingBox { MinPoint = min, MaxPoint = max };

        public Point MinPoint { get; private init; }

        public Point MaxPoint { get; private init; }
    }

    public abstract class Solid
    {
    }

    // A box between two corners.
    public class Cuboid : Solid
    {
        public static Cuboid ByCorners(Point lowPoint, Point highPoint) => new Cuboid { LowPoint = lowPoint, HighPoint = highPoint };

        internal Point LowPoint { get; private init; }

        internal Point HighPoint { get; private init; }
    }
}
