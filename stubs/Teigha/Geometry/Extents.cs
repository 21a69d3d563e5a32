// Stand-in for the CAD host's API: axis-aligned bounding boxes. The host keeps them in
// Teigha.DatabaseServices (the project's files name them there); they are written here with the geometry.
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    public struct Extents3d
    {
        public Extents3d(Point3d min, Point3d max) { MinPoint = min; MaxPoint = max; isSet = true; }

        // A new box holds no point yet: the first point added makes it.
        private bool isSet;

        public Point3d MinPoint { get; private set; }
        public Point3d MaxPoint { get; private set; }

        public void Set(Point3d min, Point3d max) { MinPoint = min; MaxPoint = max; isSet = true; }

        /// <summary>Grows the box to hold the point.</summary>
        public void AddPoint(Point3d p)
        {
            if (!isSet) { Set(p, p); return; }
            MinPoint = new Point3d(System.Math.Min(MinPoint.X, p.X), System.Math.Min(MinPoint.Y, p.Y), System.Math.Min(MinPoint.Z, p.Z));
            MaxPoint = new Point3d(System.Math.Max(MaxPoint.X, p.X), System.Math.Max(MaxPoint.Y, p.Y), System.Math.Max(MaxPoint.Z, p.Z));
        }

        public void AddExtents(Extents3d e)
        {
            AddPoint(e.MinPoint);
            AddPoint(e.MaxPoint);
        }

        /// <summary>Replaces the box by the box around its eight transformed corners.</summary>
        public void TransformBy(Matrix3d m)
        {
            Point3d a = MinPoint, b = MaxPoint;
            Point3d first = m * a;
            Set(first, first);
            for (int i = 1; i < 8; i++)
                AddPoint(m * new Point3d((i & 1) == 0 ? a.X : b.X, (i & 2) == 0 ? a.Y : b.Y, (i & 4) == 0 ? a.Z : b.Z));
        }

        public override string ToString() => "(" + MinPoint + "," + MaxPoint + ")";

        /// <summary>Grows the box by the margin on every side.</summary>
        public void Inflate(double margin)
        {
            var v = new Vector3d(margin, margin, margin);
            MinPoint -= v;
            MaxPoint += v;
        }
    }

    public struct Extents2d
    {
        public Extents2d(Point2d min, Point2d max) { MinPoint = min; MaxPoint = max; isSet = true; }
        public Extents2d(double minX, double minY, double maxX, double maxY) : this(new Point2d(minX, minY), new Point2d(maxX, maxY)) { }

        public Point2d MinPoint { get; private set; }
        public Point2d MaxPoint { get; private set; }

        // A new box holds no point yet: the first point added makes it.
        private bool isSet;

        public override string ToString() => "(" + MinPoint + "," + MaxPoint + ")";
    }
}
