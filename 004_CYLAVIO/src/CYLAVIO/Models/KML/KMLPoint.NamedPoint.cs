/*
 * Holds a single point with an optional name, copying the given Point3d's X, Y and Z into its own
 * p.
 */
using Teigha.Geometry;

namespace CYLAVIO.Models.KML
{
    public class KMLPoint
    {
        public KMLPoint(Point3d p)
        {
            this.p = new Point3d(p.X, p.Y, p.Z);
        }

        public KMLPoint(Point3d p, string name)
        {
            this.p = new Point3d(p.X, p.Y, p.Z);
            this.name = name;
        }

        public Teigha.Geometry.Point3d p { get; set; }
        public string name { get; set; }
    }
}
