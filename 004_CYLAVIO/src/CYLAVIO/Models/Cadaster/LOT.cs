// The parcel class under the other name the cadaster screens and commands use.
global using LOT = CYLAVIO.Models.Cadaster.Lot;
using CYLAVIO.Settings;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Exception = Teigha.Runtime.Exception;

namespace CYLAVIO.Models.Cadaster
{
    /// <summary>
    /// Holds one parcel: its id, area, area unit, drawing object and the label text built from area
    /// and unit; the constructors fill it either from given values or from the xdata stored on the
    /// parcel's polyline.
    /// </summary>
    public class Lot
    {
        public Lot() { }

        public Lot(string id, double area, ObjectId oid,string areaUnits)
        {
            this.lotID = id;
            this.area = area;
            this.areaUnit = areaUnits;
            this.oid = oid;
            // The label is the area with the decimal count from the cadaster settings, a space,
            // then the unit; for example, 250.5 with two decimals and unit "sq.m" gives "250.50
            // sq.m".
            this.AreaLabel = this.area.ToArea(Projection.geodetic) + " " + this.areaUnit;

        }
        public Lot(string id, double area, Polyline pl,string areaUnits)
        {
            this.lotID = id;
            this.area = area;
            this.areaUnit = areaUnits;
            this.AreaLabel = this.area.ToArea(Projection.geodetic) + " " + this.areaUnit;

        }
        public Lot(ResultBuffer rb,Polyline pl)
        {
            // Two xdata layouts are read here: three values, where the first holds id and unit
            // joined by an underscore, or one value for the id followed by one for the unit.
            TypedValue[] tvs = rb.AsArray();
            if(tvs.Length == 3)
            {
                TypedValue tv = (TypedValue)tvs[0];
                // For example, "A12_sq.m" splits into id "A12" and unit "sq.m"; text after a
                // second underscore is dropped.
                string[] split = tv.Value.ToString().Split(new char[] { '_' });

                lotID = split[0];
                // The area always comes from the polyline's own measured area, never from the
                // xdata.
                this.area = area = pl.Area;
                areaUnit= split[1];
            }
            else
            {
                lotID = tvs[0].Value.ToString();
                this.area = area = pl.Area;
                areaUnit = tvs[1].Value.ToString();
            }
            this.AreaLabel = (area.ToArea(Projection.geodetic) + " " + areaUnit);
            oid = pl.Id;
        }
        public Lot(string lotID, ObjectId id)
        {
            this.lotID = lotID;
            this.oid = id;
        }
        /// <summary>
        /// Unlike the polyline constructor, this one never assigns area, so the label is built from
        /// whatever value area holds.
        /// </summary>
        public Lot(ResultBuffer rb, ObjectId id)
        {
            LanlaZa.ApplicationServices.Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            TypedValue[] tvs = rb.AsArray();

            // When the first value is the application name, the id and unit start at the second
            // value, with the same three-value underscore form as above.
            if (tvs[0].Value.ToString() == CYLAVIO.Settings.XdataApps.LOT_SD_INFO)
            {
                if (tvs.Length == 3)
                {
                    TypedValue tv = (TypedValue)tvs[1];
                    string[] split = tv.Value.ToString().Split(new char[] { '_' });
                    lotID = split[0];
                    areaUnit = split[1];
                }
                else
                {
                    lotID = tvs[1].Value.ToString();
                    areaUnit = tvs[2].Value.ToString();
                }
                this.AreaLabel = (area.ToArea(Projection.geodetic) + " " + areaUnit);
            }
            else
            {
                // A two-value buffer marks the header row: it gets the fixed header id and a unit
                // made from the active document's drawing unit, for example "sq." plus the unit
                // abbreviation.
                if (tvs.Length == 2)
                {
                    lotID = XdataApps.LOT_HEADER;
                    (Projection _, UnitLANNODEX u) = MapUtils.GetProjectionWithUnit(doc);
                    areaUnit = "sq." + u.Abbreviation();
                }
                else { lotID = tvs[1].Value.ToString(); areaUnit = tvs[2].Value.ToString(); }

                this.AreaLabel = (area.ToArea(Projection.geodetic) + " " + areaUnit);
            }
            this.oid = id;

        }

        public int rowNumber { get; set; }

        public string lotID { get; set; }

        public double area { get; set; }

        public string areaUnit { get; set; }

        public Point3d centroid { get; set; }

        public List<pEdge> edges { get; set; }

        public bool Locked { get; set; }

        public ObjectId oid { get; set; }

        public string AreaLabel { get; set; }
    }

    public class pEdge
    {
        public pEdge() { }

        /// <summary>
        /// Builds a straight or arc edge between two points and precomputes the values that labels
        /// and placement use.
        /// </summary>
        public pEdge(Point3d s, Point3d e, bool isArc = false, double startAngle = 0, double endAngle = 0)
        {
            startPoint = s;
            endPoint = e;

            // The midpoint is kept flat at Z = 0, whatever the Z of the end points.
            midPoint = new Point3d((startPoint.X + endPoint.X) / 2, (startPoint.Y + endPoint.Y) / 2, (0));

            // dx and dy point from the end back to the start, so the text angle below follows that
            // reversed direction; length uses only X and Y.
            dx = -(endPoint.X - startPoint.X);
            dy = -(endPoint.Y - startPoint.Y);

            length = Math.Sqrt(dx * dx + dy * dy);
            Plane p = new Plane(startPoint, new Vector3d(0, 0, 1));
            // The angle of the start-to-end vector measured in the XY plane through the start
            // point.
            angleToX = startPoint.GetVectorTo(endPoint).AngleOnPlane(p);

            this.startAngle = startAngle;
            this.endAngle = endAngle;

            this.isArc = isArc;
        }

        public pEdge(Point3dCollection e, bool isArc = false, double radius = 0)
        {
            
        }
        public bool isArc { get; set; }

        public Point3d startPoint;

        public Point3d endPoint;

        public double length;

        public double angleToX;

        public double startAngle { get; set; }

        public double endAngle { get; set; }

        public Point3d midPoint;

        public double dx, dy;

        public Point3d center { get; set; }

        public Point3d Centroid;

        public void setCentroid(Point3d c)
        {
            this.Centroid = c;
        }

        public double radius;

        public Point3dCollection pnts { get; set; }

        /// <summary>
        /// Returns a point on the line from the edge midpoint toward the centroid set by
        /// setCentroid, used for placing edge text inside the parcel.
        /// </summary>
        public Point3d getInstPt(double d=1)
        {
            Point3d result;
            using (Line ln = new Line(midPoint, this.Centroid))
            {
                try
                {
                    // A distance of exactly 1 means the default, half the edge text height from
                    // the settings, so an explicit distance of 1 cannot be asked for.
                    result = d == 1 ? ln.GetPointAtDist(Cadaster_Settings.thEdge / 2) : ln.GetPointAtDist(d);
                }
                catch (Exception)
                {
                    // Only Teigha runtime exceptions are caught here; in that case the text falls
                    // back to the edge midpoint.
                    result = midPoint;
                }
            }
            return result;
        }

        /// <summary>
        /// Atan2 gives the angle in radians, from minus pi to pi, of the reversed end-to-start
        /// vector.
        /// </summary>
        public double getTextRotation()
        {
            return Math.Atan2(dy, dx);
        }
        // An arc edge's bulge and the arc value PolylineExtension's edge builder gives it.
        public double bulge, arcAngle;

        public void SetBulge(double b) => bulge = b;

        public void SetArcAngle(double a) => arcAngle = a;
    }

    public static class AreaFormat
    {
        /// <summary>
        /// An area as the labels show it, with the decimals the cadaster settings give. The area is
        /// already measured on the surface the geodetic flag chose, so the flag leaves the text as is.
        /// </summary>
        public static string ToArea(this double area, bool geodetic) => area.ToString("F" + Cadaster_Settings.nodArea);
    }
}
