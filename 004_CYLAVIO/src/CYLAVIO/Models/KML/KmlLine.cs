/*
 * Carries a polyline as a point list with optional name, color and style name; the one-argument
 * constructor leaves those three null.
 */
using System.Collections.Generic;
using Teigha.Geometry;


namespace CYLAVIO.Models.KML
{
	public class KMLLine
	{
		public KMLLine(List<Point3d> pnts)
        {
			this.pnts = pnts;
        }

		public KMLLine(List<Point3d> pnts, string name, string color, string styleName)
		{
			this.name = name;
			this.pnts = pnts;
			this.color = color;
			this.styleName = styleName;
		}
		public List<Point3d> pnts { get; set; }
		public string name { get; set; }
		public string styleName { get; set; }
		public string color { get; set; }
	}
}
