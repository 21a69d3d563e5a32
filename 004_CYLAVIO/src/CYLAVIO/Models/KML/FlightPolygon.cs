/*
 * Holds a polygon's points, name and centroid; only the points are set at construction.
 */
using Teigha.Geometry;


namespace CYLAVIO.Models.KML
{
	public class FlightPolygon
	{
		public FlightPolygon(Point3dCollection pnts)
		{
			this.pnts = pnts;
		}
		public Point3dCollection pnts { get; set; }
		public string name { get; set; }
		public Point3d centroid { get; set; }
	}
}
