/*
 * Holds a geographic point and yields plane coordinates: the projection overload computes them
 * through a WGS84 ellipsoid and NZGD2000 datum, while the parameterless overload only repackages
 * stored easting, northing and elevation.
 */
using Teigha.Geometry;
using CYLAVIO.Models.Geodetic;


namespace CYLAVIO.Models.KML
{
	public class kmlPoint
	{
		public kmlPoint(double lat, double lon, double ht, string pointName)
		{
			Latitude = lat; Longitude = lon; Height = ht;
			name = pointName;
		}
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public double Height { get; set; }
		public double easting;
		public double northing;
		public double elevation;
		public string name { get; set; }
		private Point3d wgs84;
		private Point3d projPoint;
		private Point3d instpt;
		private string Label;
		/// <summary>
		/// Builds a new result on each call and does not update easting, northing or the stored
		/// projPoint.
		/// </summary>
		public Point3d getProjectedPoint(Projection prj, UnitLANNODEX lannodex)
		{
			LatLon ll = new LatLon(Latitude, Longitude, Height);
			Ellipsoid elip = new Ellipsoid(Ellipsoid.Models.WGS84);
			projXY p = ll.convertLatLonToProj(elip, new TRF(TRF.Location.NZGD2000), prj, lannodex);
			Point3d wgs;
			wgs = new Point3d(p.x, p.y, ll.Height);
			return wgs;
		}
		public Point3d getWGSPoint()
        {
			// X holds latitude and Y longitude, the reverse of the usual X-east order.
			wgs84 = new Point3d(Latitude, Longitude, Height);
			return wgs84;
		}
		public Point3d getProjectedPoint()
        {
			projPoint = new Point3d(easting, northing, elevation);
			return projPoint;
        }
		/// <summary>
		/// Copies whatever the parameterless getProjectedPoint last stored; before that call it
		/// returns the default zero point.
		/// </summary>
		public Point3d getInstpt()
        {
			Point3d pnt;
			pnt = new Point3d(projPoint.X, projPoint.Y, projPoint.Z);
			return pnt;
        }
	}
}
