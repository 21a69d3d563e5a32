using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Helpers
{
    /// <summary>
    /// Elevation statistics of a TIN: the range, mean and count of its vertices and the number of
    /// its triangles, from the triangles themselves or from the faces of a named TIN in the drawing.
    /// </summary>
    public class TinStatistics
    {
        public double MinZ { get; set; }
        public double MaxZ { get; set; }
        public double Mean { get; set; }
        public int NumberOfTriangles { get; set; }
        public int NumberOfPoints { get; set; }
        public string Name { get; set; }
        public double MinX { get; set; }
        public double MinY { get; set; }
        public double MaxX { get; set; }
        public double MaxY { get; set; }
        /// <summary>Summed area of the triangles in plan and in space.</summary>
        public double Area2D { get; set; }
        public double Area3D { get; set; }

        public double MinElevation => MinZ;
        public double MaxElevation => MaxZ;
        public double minElev => MinZ;
        public double maxElev => MaxZ;

        /// <summary>Only the elevation range is known.</summary>
        public TinStatistics(double minZ, double maxZ)
        {
            MinZ = minZ;
            MaxZ = maxZ;
        }

        public TinStatistics(List<TriFace> tris)
        {
            Read(tris.Select(t => new[] { t.Vertex1, t.Vertex2, t.Vertex3 }).ToList());
        }

        /// <summary>Reads the faces of the TIN of that name in the drawing.</summary>
        public TinStatistics(string tinName)
        {
            Name = tinName;
            var tris = new List<Point3d[]>();
            Database db = Globals.AcadApp.Document.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in Tin_Helper.getTriangleIds(tinName))
                {
                    if (tr.GetObject(id, OpenMode.ForRead) is Face f)
                        tris.Add(new[] { f.GetVertexAt(0), f.GetVertexAt(1), f.GetVertexAt(2) });
                }
                tr.Commit();
            }
            Read(tris);
        }

        public static TinStatistics GetTinStatistics(string tinName) => new TinStatistics(tinName);

        private void Read(List<Point3d[]> tris)
        {
            NumberOfTriangles = tris.Count;
            foreach (Point3d[] t in tris)
            {
                Vector3d a = t[1] - t[0], b = t[2] - t[0];
                Area2D += System.Math.Abs(a.X * b.Y - a.Y * b.X) / 2.0;
                Area3D += a.CrossProduct(b).Length / 2.0;
            }
            List<Point3d> pts = tris.SelectMany(t => t).Distinct().ToList();
            NumberOfPoints = pts.Count;
            if (pts.Count == 0)
                return;
            MinZ = pts.Min(p => p.Z);
            MaxZ = pts.Max(p => p.Z);
            Mean = pts.Average(p => p.Z);
            MinX = pts.Min(p => p.X);
            MinY = pts.Min(p => p.Y);
            MaxX = pts.Max(p => p.X);
            MaxY = pts.Max(p => p.Y);
        }
    }
}
