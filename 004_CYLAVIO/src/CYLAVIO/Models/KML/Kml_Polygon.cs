/*
 * Models KML polygons in two forms and turns their vertices into projected drawing geometry.
 * Kml_Polygon holds LatLon points, colours and a fill flag, and can return either a
 * Point3dCollection with heights or a flat polyline. kmlPolygon is built from the raw text of a
 * KML coordinates element and keeps the parsed tuples as Point3d values. It projects them only
 * when getPolyLine is called, and getInstpt then takes an insertion point from that polyline's
 * start.
 */
using System.Collections.Generic;

using SharpKml.Base;

using Teigha.Geometry;

using CYLAVIO.Models.Geodetic;

namespace CYLAVIO.Models.KML
{
    public class Kml_Polygon
    {
        public Kml_Polygon()
        {
            this.Name = "";
        }

        public Kml_Polygon(string name)
        {
            this.Name = name;
        }

        public List<LatLon> LatLons = new List<LatLon>();

        public string Name { get; set; }
        public Teigha.Geometry.Point3d center { get; set; }

        /// <summary>
        /// Returns one Point3d per LatLon in list order, with Z taken from Height; an empty list
        /// gives an empty collection.
        /// </summary>
        public Point3dCollection getPoint3DCollection(Projection prj, UnitLANNODEX lannodex)
        {
            Point3dCollection ppcol = new Point3dCollection();

            foreach (LatLon c in LatLons)
            {
                Ellipsoid e = Ellipsoid.GetGRS80();
                // Each lat/lon is read as WGS84 on the GRS80 ellipsoid, then projected with prj
                // and scaled by lannodex.
                var projxy = c.convertLatLonToProj(e, new TRF(Ellipsoid.projWGS84), prj, lannodex);

                Point3d ibpt = new Point3d();
                ibpt = new Point3d(projxy.X, projxy.Y, c.Height);

                int pt = ppcol.Add(ibpt);

            }

            return ppcol;
        }

        /// <summary>
        /// Projects each point the same way as getPoint3DCollection but keeps only X and Y, as
        /// polyline vertices with zero bulge and width.
        /// </summary>
        public Teigha.DatabaseServices.Polyline getPolyLine(Projection prj, UnitLANNODEX lannodex)
        {
            Teigha.DatabaseServices.Polyline pl = new Teigha.DatabaseServices.Polyline();

            int cnt = 0;
            foreach (LatLon c in LatLons)
            {
                Ellipsoid e = Ellipsoid.GetGRS80();
                var projxy = c.convertLatLonToProj(e, new TRF(Ellipsoid.projWGS84), prj, lannodex);

                Point2d ibpt = new Point2d(projxy.X, projxy.Y);
                pl.AddVertexAt(cnt, ibpt, 0, 0, 0);
                cnt += 2;
            }

            return pl;
        }
        public SharpKml.Base.Color32 clr { get; set; }
        public SharpKml.Base.Color32 fillClr { get; set; }

        public bool isFilled { get; set; }
    }
    public class kmlPolygon
    {
        public string name;
        /// <summary>
        /// Parsed coordinate tuples, filled only by the constructor and read by getPolyLine.
        /// </summary>
        Point3dCollection pnts;

        public Teigha.Geometry.Point3d instpt;

        string _color;
        public string color
        {
            get { return _color; }
            set { _color = value; }
        }

        string _styleName;
        public string styleName
        {
            get { return _styleName; }
            set { _styleName = value; }
        }



        public Teigha.DatabaseServices.Polyline getPolyLine(Projection prj, UnitLANNODEX lannodex)
        {
            Teigha.DatabaseServices.Polyline pl = new Teigha.DatabaseServices.Polyline();

            int cnt = 0;
            foreach (Point3d c in pnts)
            {
                // The tuple's first two values are passed to LatLon as X then Y, and its Z is not
                // used.
                LatLon g = new LatLon(c.X, c.Y);
                Ellipsoid e = Ellipsoid.GetGRS80();
                var projxy = g.convertLatLonToProj(e, new TRF(Ellipsoid.projWGS84), prj, lannodex);

                Point2d ibpt = new Point2d(projxy.X, projxy.Y);
                pl.AddVertexAt(cnt, ibpt, 0, 0, 0);
                cnt += 2;
            }

            return pl;
        }

        /// <summary>
        /// Uses no state of this object and returns the start point of whatever polyline is passed
        /// in.
        /// </summary>
        public Teigha.Geometry.Point3d getInstpt(Teigha.DatabaseServices.Polyline pl)
        {
            return pl.StartPoint;
        }

        /// <summary>Reads the space-separated "x,y[,z]" tuples of a KML coordinates text, as kmlPolyline does.</summary>
        public kmlPolygon(string coordinateList)
        {
            this.name = "";
            pnts = new Point3dCollection();
            // Trim removes outer whitespace before the text is split on single spaces, so "1.5,2.5
            // 3,4,10" gives (1.5, 2.5, 0) and (3, 4, 10).
            foreach (string c in coordinateList.Trim().Split(' '))
            {
                string[] ccc = c.Split(',');
                // InvariantCulture makes '.' the decimal separator whatever the machine's locale,
                // and a tuple with no comma throws when ccc[1] is read.
                pnts.Add(new Point3d(System.Convert.ToDouble(ccc[0], System.Globalization.CultureInfo.InvariantCulture), System.Convert.ToDouble(ccc[1], System.Globalization.CultureInfo.InvariantCulture), ccc.Length > 2 ? System.Convert.ToDouble(ccc[2], System.Globalization.CultureInfo.InvariantCulture) : 0));
            }
        }
    }
}
