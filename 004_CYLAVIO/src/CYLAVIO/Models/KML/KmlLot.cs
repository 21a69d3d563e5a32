/*
 * Holds a lot boundary as either drawing points or lat/lon coordinates, plus name, area and units;
 * each constructor fills only one of the two point lists.
 */
using System.Collections.Generic;
using Teigha.Geometry;
using CYLAVIO.Models.Geodetic;


namespace CYLAVIO.Models.KML
{
	public class KMLLot
	{
		/// <summary>
		/// Starts empty so it is non-null for point-based lots, while pnts stays null when the
		/// LatLon constructor is used.
		/// </summary>
		public List<LatLon> LatLons = new List<LatLon>();
		public KMLLot(List<Point3d> pnts)
        {
            this.pnts = pnts;
        }

		public KMLLot(List<Point3d> pnts, string name, double area, string units)
		{
			this.pnts = pnts;
			this.name = name;
			this.area = area;
			this.units = units;
		}
		public KMLLot(List<LatLon> pnts, string name, double area, string units)
		{
			this.LatLons = pnts;
			this.name = name;
			this.area = area;
			this.units = units;
		}
		public List<Point3d> pnts { get; set; }
		public string name { get; set; }
		public double area { get; set; }
		public string units { get; set; }
		public LatLon centroid { get; set; }

	}
}
