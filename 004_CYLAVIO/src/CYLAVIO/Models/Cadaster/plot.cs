/*
 * Wraps a polyline together with its area, length and a reference point, all captured once at
 * construction, and adds a hash that is based on the wrapped polyline.
 */
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Models.Cadaster
{
    public class plot
    {
        double _area;
        double _perimeter;
        Point3d _centroid;
        Polyline _pLn;
        public plot(Polyline pl)
        {
            // Area and perimeter are copies, so they are not refreshed if the polyline changes
            // later.
            this.Polyline = pl;
            this.area = pl.Area;
            this.perimeter = pl.Length;
            // Takes the point on the polyline nearest its own end point, which is that end point.
            this.centroid = pl.GetClosestPointTo(pl.EndPoint, false);
        }

        public double area { get => _area; set => _area = value; }
        public double perimeter { get => _perimeter; set => _perimeter = value; }
        public Point3d centroid { get => _centroid; set => _centroid = value; }
        public Polyline Polyline { get => _pLn; set => _pLn = value; }

    }

    public partial class PlotEqualityComparer : IEqualityComparer<plot>
    {
        public PlotEqualityComparer()
        {

        }

        public int GetHashCode(plot obj)
        {
            return (obj.Polyline.GetHashCode()) ^ obj.Polyline.GetHashCode();
        }
    }
}
