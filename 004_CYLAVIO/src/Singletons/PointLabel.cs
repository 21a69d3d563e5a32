/*
 * Holds one point feature with its attribute value, label settings, layer names and flags for
 * drawing it as a point, a block or a symbol.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
namespace Singletons
{
	class PointLabel
	{
		/// <summary>
		/// Z defaults to 0, so a caller that passes only X and Y gets a point on the XY plane.
		/// </summary>
		public PointLabel (double x, double y, double z = 0) { this.point = new Point3d (x, y, z); }
		public PointLabel (Point3d position) { this.point = position; }
		public PointLabel (DBPoint dbPoint) { this.point = dbPoint.Position; }

		public string fieldValue { get; set; }
		public double elevation { get; set; }
		public Point3d point { get; set; }
		public string label { get; set; }
		public double labelTextHeight { get; set; }
		public bool placeLabel { get; set; }
		public string featureLayer { get; set; }
		public string blockName { get; set; }
		public string symbolName { get; set; }
		public string placeOption { get; set; }
		public string labelLayer { get; set; }
		public bool drawAsPoint { get; set; }
		public bool drawAsBlock { get; set; }
		public bool drawAsSymbol { get; set; }
		public double labelOffset { get; set; }

		/// <summary>
		/// Point3d cannot be changed in place, so the point is rebuilt with the new Z. The
		/// elevation property is left as it was.
		/// </summary>
		public void SetElevation (double elevation) { this.point = new Point3d (this.point.X, this.point.Y, elevation); }
	}
}
