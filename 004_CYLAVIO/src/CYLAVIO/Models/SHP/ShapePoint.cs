/*
 * Holds one point's coordinates together with per-point drawing and labelling settings as plain
 * settable properties. Only X, Y and Z are set by the constructor; the rest stay at their defaults
 * (null, zero or false) until assigned.
 */
using Teigha.Geometry;

namespace CYLAVIO.Models.SHP
{
    public class ShapePoint
    {
        /// <summary>
        /// Z defaults to 0, so a point built from only X and Y lies at zero height.
        /// </summary>
        public ShapePoint(double x,
                          double y,
                          double z = 0)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public string fieldValue { get; set; }
        public double elevation { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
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
        /// Has the same effect as assigning Z directly.
        /// </summary>
        public void setZ(double z)
        {
            this.Z = z;
        }
    }
}
