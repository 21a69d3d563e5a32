/*
 * Carries one polyline or polygon for KML or drawing output: its vertices as either a Point3d list
 * or a Point3dCollection, plus name, style, colours, closed and hatch flags and an altitude mode.
 * The constructors fill different fields: the list forms set pnts, while the collection forms set
 * points. ToPolyline reads only points when it builds a flat Teigha polyline.
 */
using System.Collections.Generic;

using Teigha.Geometry;

namespace CYLAVIO.Models.KML
{
    public class KMLPoly
    {
        public List<Teigha.Geometry.Point3d> pnts { get; set; }
        public Point3dCollection points { get; set; }
        public string name { get; set; }
        public string styleName { get; set; }
        public string color { get; set; }
        public Teigha.Colors.Color acColor { get; set; }
        public bool isClosed { get; set; }
        public bool isHatch { get; set; }
        public Enums.AltitudeMode altMode { get; set; }

        public KMLPoly(List<Teigha.Geometry.Point3d> pnts)
        {
            this.pnts = pnts;
        }

        public KMLPoly(Point3dCollection pnts)
        {
            this.points = pnts;
        }

        public KMLPoly(Point3dCollection pnts, Teigha.Colors.Color color, bool isClosed)
        {
            this.points = pnts;
            this.acColor = color;
            this.isClosed = isClosed;
        }


        public KMLPoly(List<Teigha.Geometry.Point3d> pnts, string name, string color, string styleName)
        {
            this.pnts = pnts;
            this.name = name;
            this.color = color;
            this.styleName = styleName;
        }

        /// <summary>
        /// Builds a 2D polyline that drops each Z and uses zero bulge and widths, so every segment
        /// is straight; three points give vertices 0, 1 and 2.
        /// </summary>
        public Teigha.DatabaseServices.Polyline ToPolyline()
        {
            Teigha.DatabaseServices.Polyline pl = new Teigha.DatabaseServices.Polyline();

            // Every entry of points is read in order and becomes one vertex.
            for (int i = 0; i < points.Count; i++)
            {
                Point3d p = points[i];
                // The vertex index passed is i, which matches the number of vertices added so far.
                pl.AddVertexAt(i, new Point2d(p.X, p.Y), 0, 0, 0);
            }

            return pl;
        }
    }
}
