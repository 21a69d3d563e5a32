// Stand-in for the CAD host's API (Teigha.Geometry): the growable collections of points, numbers and curves.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Teigha.Geometry
{
    public class Point3dCollection : Collection<Point3d>
    {
        public Point3dCollection() { }
        public Point3dCollection(IEnumerable<Point3d> points) : base(new List<Point3d>(points)) { }
        /// <summary>Adds the point; gives its index.</summary>
        public new int Add(Point3d value) { base.Add(value); return Count - 1; }
    }

    public class Point2dCollection : Collection<Point2d>
    {
        public Point2dCollection() { }
        public Point2dCollection(IEnumerable<Point2d> points) : base(new List<Point2d>(points)) { }
        /// <summary>Adds the point; gives its index.</summary>
        public new int Add(Point2d value) { base.Add(value); return Count - 1; }
    }

    public class DoubleCollection : Collection<double>
    {
        public DoubleCollection() { }
    }

    public class IntegerCollection : Collection<int>
    {
        public IntegerCollection() { }
        public IntegerCollection(IEnumerable<int> values) : base(new List<int>(values)) { }
    }

    public class Curve2dCollection : Collection<Curve2d>
    {
        public Curve2dCollection() { }
    }
}
