using Teigha.Geometry;

namespace CYLAVIO.Models.Cadaster
{
    public partial class EdgeComparer
    {
        /// <summary>Two edges are one when their ends match after rounding, in either order.</summary>
        public bool Equals((Point3d, Point3d) x, (Point3d, Point3d) y)
        {
            Point3d a1 = Round(x.Item1), a2 = Round(x.Item2), b1 = Round(y.Item1), b2 = Round(y.Item2);
            return (a1 == b1 && a2 == b2) || (a1 == b2 && a2 == b1);
        }
    }

    public partial class PlotEqualityComparer
    {
        /// <summary>Two plots are one when they hold the same polyline.</summary>
        public bool Equals(plot x, plot y) => ReferenceEquals(x?.Polyline, y?.Polyline);
    }
}
