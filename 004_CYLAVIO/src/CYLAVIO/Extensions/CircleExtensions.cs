/*
 * Converts circles into closed polylines, either through the circle's spline form or by building
 * arc segments between equally spaced points on the circle.
 */
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Extensions {
    public static class CircleExtensions {

        /// <summary>
        /// Sets the Z of every second fit point (indices 0, 2, 4 and so on) of the circle's spline
        /// to 0, then converts the spline to a polyline. The cast throws if the conversion returns
        /// another curve type.
        /// </summary>
        public static Polyline Circle2Polyline(this Circle c) {

            Polyline pl = new Polyline();
            Spline sp = c.Spline;
            for (int i = 0; i < sp.NumFitPoints; i += 2) {
                Point3d p = sp.GetFitPointAt(i);
                sp.SetFitPointAt(i, new Point3d(p.X, p.Y, 0));
            }
            pl = (Polyline)sp.ToPolyline();
            return pl;
        }
        /// <summary>
        /// 圆转为多段线加点
        /// </summary>
        /// <param name="c"></param>
        /// <param name="nodes">点数</param>
        /// <returns></returns>
        public static Polyline ToPolyline(this Circle c, int nodes = 2) {
            Polyline pl = new Polyline();
            double ang = 2.0 * Math.PI / nodes;
            // The bulge is tan(angle/4), so for nodes = 4 it is tan(π/8) ≈ 0.414, and for nodes =
            // 2 it is 1.
            // The vertices run anticlockwise, so the bulges are positive.
            double bul = Math.Tan(ang / 4.0);
            double currAng = ang;
            Point3d pt = c.Center + new Vector3d(c.Radius, 0, 0);
            // For nodes = 4, the vertices sit at angles 0, π/2, π and 3π/2 from the centre, all
            // with the same bulge. Closing the polyline adds the last arc back to this first
            // vertex.
            pl.AddVertexAt(0, pt.toPoint2D(), bul, 0, 0);
            for (int i = 1; i < nodes; i += 1) {
                double cosX = c.Radius * Math.Cos(currAng);
                double sinX = c.Radius * Math.Sin(currAng);
                pt = c.Center + new Vector3d(cosX, sinX, 0);
                pl.AddVertexAt(i, pt.toPoint2D(), bul, 0, 0);
                currAng += ang;
            }
            pl.Closed = true;
            pl.Color = c.Color;
            pl.Layer = c.Layer;
            pl.Linetype = c.Linetype;
            return pl;
        }
    }
}
