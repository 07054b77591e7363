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
        private Line(Point startPoint, Point endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public static Line ByStartPointEndPoint(Point startPoint, Point endPoint) => new Line(startPoint, endPoint);

        public Point StartPoint { get; }

        public Point EndPoint { get; }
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
        private BoundingBox(Point minPoint, Point maxPoint)
        {
            MinPoint = minPoint;
            MaxPoint = maxPoint;
        }

        public static BoundingBox ByCorners(Point min, Point max) => new BoundingBox(min, max);

        public Point MinPoint { get; }

        public Point MaxPoint { get; }
    }

    public abstract class Solid
    {
    }

    // A box between two corners.
    public class Cuboid : Solid
    {
        private Cuboid(Point lowPoint, Point highPoint)
        {
            LowPoint = lowPoint;
            HighPoint = highPoint;
        }

        public static Cuboid ByCorners(Point lowPoint, Point highPoint) => new Cuboid(lowPoint, highPoint);

        internal Point LowPoint { get; }

        internal Point HighPoint { get; }
    }
}
