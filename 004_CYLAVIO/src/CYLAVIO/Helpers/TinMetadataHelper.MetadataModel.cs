/*
 * Holds the metadata describing a TIN surface, plus small helpers used alongside it: a string GUID
 * generator, a comparer that treats 3D points within a tolerance as equal, and a comparer that
 * matches triangulation edges by vertex identity. The alias properties read and write the same
 * storage as the primary ones. The comparers implement IEqualityComparer, so they can key
 * dictionaries and hash sets.
 */
using System;
using System.Collections.Generic;
using Teigha.Geometry;
using CYLAVIO.Models.Topography;
using TriangleNet.Meshing;
using TriangleNet.Geometry;
using TriangleNet.Topology;
using TriangleNet;
using CYLAVIO;
using Singletons;

namespace CYLAVIO.Helpers
{
    public static partial class TinMetadataHelper
    {
        /// <summary>
        /// Mutable property bag with no validation, so nothing here keeps MinZ/MaxZ consistent with
        /// MinPoint/MaxPoint or the extents fields.
        /// </summary>
        public class TinMetadata
        {
            public string Name { get; set; }
            public double MinZ { get; set; }
            public double MaxZ { get; set; }
            public int NumTriangles { get; set; }
            public int NumPoints { get; set; }
            public Point3d MinPoint { get; set; }
            public Point3d MaxPoint { get; set; }
            public double Area { get; set; }
            public string Guid { get; set; }
            public string LayerName { get; set; }
            public int ClassificationMode { get; set; }
            public int NumClasses { get; set; }
            public int ColorRampId { get; set; }
            public DateTime Created { get; set; }
            public DateTime Modified { get; set; }
            public double Version { get; set; }
            public double ExtentsMinX { get; set; }
            public double ExtentsMinY { get; set; }
            public double ExtentsMinZ { get; set; }
            public double ExtentsMaxX { get; set; }
            public double ExtentsMaxY { get; set; }
            public double GridSpacing { get; set; }
            public double RotationAngle { get; set; }
            public Point3d RotationAboutPoint { get; set; }
            public Point3d GridOrigin { get; set; }
            public int RowCount { get; set; }
            public int ColumnCount { get; set; }
            public int FaceCount { get; set; }
            // The names the TIN edits use for the fields above.
            public string Source { get => Name; set => Name = value; }
            public string Layer { get => LayerName; set => LayerName = value; }
            /// <summary>
            /// FacesCount shares storage with NumTriangles, not with FaceCount, so the two face
            /// counts can hold different values.
            /// </summary>
            public int FacesCount { get => NumTriangles; set => NumTriangles = value; }
            public int PointsCount { get => NumPoints; set => NumPoints = value; }
            public DateTime CreationDate { get => Created; set => Created = value; }
            public DateTime ModificationDateElevations { get => Modified; set => Modified = value; }
            public string XDataApplication { get; set; }
            public double Duration { get; set; }
            public int SourceType { get; set; }
            public int ServiceKey { get; set; }
            public int BreaklinesCount { get; set; }
            /// <summary>
            /// Holds TriFace values and is null until assigned.
            /// </summary>
            public List<TriFace> Vertices { get; set; }
        }

        /// <summary>
        /// Generates 36-character GUIDs (8-4-4-4-12 format with hyphens)
        /// Uses .NET's Guid.ToString("D") for standard format
        /// </summary>
        public static class TinIdHelper
        {
            public static string GenerateTinGuid()
            {
                // The "D" format gives lowercase hex digits, and each call returns a new random
                // value.
                return Guid.NewGuid().ToString("D");
            }
        }

        private class PointToleranceComparer : IEqualityComparer<Point3d>
        {
            private readonly double tolerance;

            /// <summary>
            /// The same tolerance serves both for comparing points and as the grid cell size for
            /// hashing.
            /// </summary>
            public PointToleranceComparer(double tolerance = 1e-7)
            {
                this.tolerance = tolerance;
            }

            public bool Equals(Point3d a, Point3d b)
            {
                // The point and vector parts of the Teigha Tolerance both get this value.
                return a.IsEqualTo(b, new Tolerance(tolerance, tolerance));
            }

            public int GetHashCode(Point3d p)
            {
                // Each coordinate is snapped to a tolerance-sized grid, e.g. with 1e-7, X =
                // 2.00000003 gives 20000000.3, which rounds to 20000000, the same cell as X = 2.0.
                int hashX = (int)Math.Round(p.X / tolerance);
                int hashY = (int)Math.Round(p.Y / tolerance);
                int hashZ = (int)Math.Round(p.Z / tolerance);
                return hashX * ResourceConstants.ReadInt32(234232) ^ hashY * ResourceConstants.ReadInt32(234236) ^ hashZ;
            }
        }

        /// <summary>
        /// Edges are compared as ordered pairs of the same Vertex objects, not by coordinates.
        /// </summary>
        private class EdgeVertexComparer : IEqualityComparer<(Vertex, Vertex)>
        {
            public bool Equals((Vertex, Vertex) e1, (Vertex, Vertex) e2)
            {
                // (a, b) and (b, a) are not equal here, and distinct Vertex objects at identical
                // coordinates never match.
                return ReferenceEquals(e1.Item1, e2.Item1) && ReferenceEquals(e1.Item2, e2.Item2);
            }

            public int GetHashCode((Vertex, Vertex) e)
            {
                // XOR gives (a, b) and (b, a) the same hash, which stays consistent with the
                // ordered equality above.
                return e.Item1.GetHashCode() ^ e.Item2.GetHashCode();
            }
        }
    }
}
