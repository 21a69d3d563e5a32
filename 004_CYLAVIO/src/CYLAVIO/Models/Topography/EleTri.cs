using System.Collections.Generic;
using Teigha.Geometry;

namespace CYLAVIO.Models.Topography
{
    /// <summary>Triangle of a TIN: its three vertices and its centre in plan.</summary>
    public class EleTri
    {
        public List<Point3d> Vertices = new List<Point3d>();

        public EleTri(Point3d a, Point3d b, Point3d c)
        {
            Vertices.Add(a);
            Vertices.Add(b);
            Vertices.Add(c);
        }

        public Point2d center => new Point2d((Vertices[0].X + Vertices[1].X + Vertices[2].X) / 3, (Vertices[0].Y + Vertices[1].Y + Vertices[2].Y) / 3);
    }
}
