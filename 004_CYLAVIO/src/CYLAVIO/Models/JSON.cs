/*
 * Models geographic features (a point, a two-point line, a polygon and a polyline) whose points
 * each carry latitude/longitude, projected x/y and string properties. Project fills each point's
 * x/y from its Lat/Long using the given ellipsoid, a fixed TRF, the projection and the unit.
 * deProject goes the other way, overwriting Lat/Long from the stored x/y. Points are changed in
 * place and held by reference, so a JSONPoint shared between features is changed by each of them.
 */
using CYLAVIO.Models.Geodetic;
using System.Collections.Generic;

namespace CYLAVIO.Models
{
    public class JSONPoint
    {
        public JSONPoint(double Lat, double Long)
        {
            this.Lat = Lat;
            this.Long = Long;
            // Created here so AddProperty can be called straight after construction.
            this.Properties = new Dictionary<string, string>();
        }

        /// <summary>
        /// The bool only tells this overload apart from the (Lat, Long) one, which has the same two
        /// double parameters; Lat and Long stay 0 until deProjectPoint fills them.
        /// </summary>
        public JSONPoint(double x, double y, bool b)
        {
            this.x = x;
            this.y = y;
            this.Properties = new Dictionary<string, string>();
        }


        public double Lat { get; set; }
        public double Long { get; set; }

        public double x { get; set; }
        public double y { get; set; }

        public Dictionary<string, string> Properties { get; set; }

        public void Project(Ellipsoid sE, Projection prj, UnitLANNODEX LANNODEX)
        {
            LatLon pointLatLov = new LatLon(this.Lat, this.Long);
            projXY mapProjected = pointLatLov.convertLatLonToProj(sE, new TRF((int)TRF.TRFModeller.ETRS89_bgWGS84), prj, LANNODEX);
            // The projected value is divided by the unit's underlying numeric value, e.g. X =
            // 250000 with a value of 1000 stores x = 250.
            this.x = mapProjected.X / (double)LANNODEX;
            this.y = mapProjected.Y / (double)LANNODEX;
        }

        public void deProjectPoint(Projection prj, UnitLANNODEX LANNODEX)
        {
            // The stored x and y are passed to projXY as they are, together with the unit.
            projXY X_Y = new projXY(this.x, this.y);
            LatLon latLonWGS84 = X_Y.getLatLon(prj, LANNODEX);
            this.Lat = latLonWGS84.lat;
            this.Long = latLonWGS84.lon;
        }

        public void AddProperty(string name, string value)
        {
            // Dictionary.Add throws if the name is already present or is null.
            this.Properties.Add(name, value);
        }
    }

    public class JSONLine
    {
        /// <summary>
        /// Both points are kept by reference, so Project and deProject on this line change the
        /// caller's JSONPoint objects.
        /// </summary>
        public JSONLine(JSONPoint StartPoint, JSONPoint EndPoint)
        {
            this.StartPoint = StartPoint;
            this.EndPoint = EndPoint;
            this.Properties = new Dictionary<string, string>();
        }

        public JSONPoint StartPoint { get; set; }
        public JSONPoint EndPoint { get; set; }

        public Dictionary<string, string> Properties { get; set; }
        public void Project(Ellipsoid sE, Projection prj, UnitLANNODEX LANNODEX)
        {
            //start Point
            LatLon pointLatLov = new LatLon(this.StartPoint.Lat, this.StartPoint.Long);
            // Every conversion uses the same ETRS89_bgWGS84 TRF, whatever the ellipsoid passed in.
            projXY mapProjected = pointLatLov.convertLatLonToProj(sE, new TRF((int)TRF.TRFModeller.ETRS89_bgWGS84), prj, LANNODEX);
            // Same scaling as JSONPoint.Project: the projected value is divided by the unit's
            // numeric value.
            StartPoint.x = mapProjected.X / (double)LANNODEX;
            StartPoint.y = mapProjected.Y / (double)LANNODEX;
            //end Point
            pointLatLov = new LatLon(this.EndPoint.Lat, this.EndPoint.Long);
            mapProjected = pointLatLov.convertLatLonToProj(sE, new TRF((int)TRF.TRFModeller.ETRS89_bgWGS84), prj, LANNODEX);
            EndPoint.x = mapProjected.X / (double)LANNODEX;
            EndPoint.y = mapProjected.Y / (double)LANNODEX;
        }

        public void AddProperty(string name, string value)
        {
            this.Properties.Add(name, value);
        }

        public void deProject(Projection prj, UnitLANNODEX LANNODEX)
        {
            // Each end is converted separately; the start point is overwritten before the end
            // point is read.
            projXY X_Y = new projXY(this.StartPoint.x, this.StartPoint.y);
            LatLon latLonWGS84 = X_Y.getLatLon(prj, LANNODEX);
            this.StartPoint.Long = latLonWGS84.lon;
            this.StartPoint.Lat = latLonWGS84.lat;

            X_Y = new projXY(this.EndPoint.x, this.EndPoint.y);
            latLonWGS84 = X_Y.getLatLon(prj, LANNODEX);
            this.EndPoint.Long = latLonWGS84.lon;
            this.EndPoint.Lat = latLonWGS84.lat;
        }
    }

    public class JSONPolygon
    {
        public JSONPolygon()
        {
            // An empty list makes Project and deProject do nothing.
            this.Points = new List<JSONPoint>();
            this.Properties = new Dictionary<string, string>();
        }

        public List<JSONPoint> Points { get; set; }

        public Dictionary<string, string> Properties { get; set; }

        public void AddPoint(double Lat, double Long)
        {
            this.Points.Add(new JSONPoint(Lat, Long));
        }

        /// <summary>
        /// The point is added by reference, so projecting this polygon also changes that object
        /// wherever else it is used.
        /// </summary>
        public void AddPoint(JSONPoint p)
        {
            this.Points.Add(p);
        }

        public void AddProperty(string name, string value)
        {
            this.Properties.Add(name, value);
        }

        public void Project(Ellipsoid sE, Projection prj, UnitLANNODEX LANNODEX)
        {
            // Points are converted one by one in list order; no closing point is added or checked,
            // so the ring stays exactly as it was built.
            foreach (JSONPoint p in this.Points)
            {
                LatLon pointLatLov = new LatLon(p.Lat, p.Long);
                projXY mapProjected = pointLatLov.convertLatLonToProj(sE, new TRF((int)TRF.TRFModeller.ETRS89_bgWGS84), prj, LANNODEX);
                p.x = mapProjected.X / (double)LANNODEX;
                p.y = mapProjected.Y / (double)LANNODEX;
            }
        }

        public void deProject(Projection prj, UnitLANNODEX LANNODEX)
        {
            // Each point's Lat/Long is replaced from its current x/y, so x/y must already have
            // been set by Project or by the (x, y, b) constructor.
            foreach (JSONPoint p in this.Points)
            {
                projXY X_Y = new projXY(p.x, p.y);
                LatLon latLonWGS84 = X_Y.getLatLon(prj, LANNODEX);
                p.Long = latLonWGS84.lon;
                p.Lat = latLonWGS84.lat;
            }

        }
    }

    public class JSONPolyline
    {
        public JSONPolyline()
        {
            this.Points = new List<JSONPoint>();
            this.Properties = new Dictionary<string, string>();
        }

        public List<JSONPoint> Points { get; set; }

        public Dictionary<string, string> Properties { get; set; }

        public void AddProperty(string name, string value)
        {
            this.Properties.Add(name, value);
        }

        public void AddPoint(double Lat, double Long)
        {
            // This builds a new point with x and y at 0 until Project runs.
            this.Points.Add(new JSONPoint(Lat, Long));
        }

        public void AddPoint(JSONPoint p)
        {
            this.Points.Add(p);
        }

        public void Project(Ellipsoid sE, Projection prj, UnitLANNODEX LANNODEX)
        {
            foreach (JSONPoint p in this.Points)
            {
                LatLon pointLatLov = new LatLon(p.Lat, p.Long);
                // The conversion and scaling are the same as in JSONPolygon.Project, applied to
                // every vertex.
                projXY mapProjected = pointLatLov.convertLatLonToProj(sE, new TRF((int)TRF.TRFModeller.ETRS89_bgWGS84), prj, LANNODEX);
                p.x = mapProjected.X / (double)LANNODEX;
                p.y = mapProjected.Y / (double)LANNODEX;
            }
        }

        public void deProject(Projection prj, UnitLANNODEX LANNODEX)
        {
            foreach (JSONPoint p in this.Points)
            {
                // As in JSONPolygon.deProject, each vertex's Lat/Long is rewritten from its own
                // x/y.
                projXY X_Y = new projXY(p.x, p.y);
                LatLon latLonWGS84 = X_Y.getLatLon(prj, LANNODEX);
                p.Long = latLonWGS84.lon;
                p.Lat = latLonWGS84.lat;
            }
        }
    }
}
