/*
 * Carries a hatch outline as a point list with optional name, color and style name; the
 * one-argument constructor leaves those three null.
 */
using System.Collections.Generic;
using Teigha.Geometry;


namespace CYLAVIO.Models.KML
{
	public class KMLHatch
	{
		public KMLHatch(List<Point3d> pnts)
        {
			this.pnts = pnts;
        }

		public KMLHatch(List<Point3d> pnts, string name, string color, string styleName)
        {
			this.pnts = pnts;
			this.name = name;
			this.color = color;
			this.styleName = styleName;
        }
		public List<Point3d> pnts { get; set; }
		public string name { get; set; }
		public string styleName { get; set; }
		public string color { get; set; }
	}
}
