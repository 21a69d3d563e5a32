using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ArcPolylineApproximator
    {
        /// <summary>The arc as a polyline of the given number of equal arc pieces (at least one), layer and colour kept.</summary>
        internal static Polyline ArcToPolyline(Arc arc, int pieces)
        {
            int n = Math.Max(1, pieces);
            double step = arc.TotalAngle / n;
            Polyline pl = new Polyline();
            for (int i = 0; i <= n; i++)
            {
                double a = arc.StartAngle + step * i;
                Point2d p = new Point2d(arc.Center.X + arc.Radius * Math.Cos(a), arc.Center.Y + arc.Radius * Math.Sin(a));
                pl.AddVertexAt(i, p, i < n ? Math.Tan(step / 4) : 0, 0, 0);
            }
            pl.Elevation = arc.Center.Z;
            pl.Color = arc.Color;
            pl.Layer = arc.Layer;
            return pl;
        }
    }
}
