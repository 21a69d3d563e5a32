using System.Collections.Generic;
using Teigha.Geometry;
using CYLAVIO.Models.Topography;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class TriFaceVertexCollector
    {
        internal static List<Point3d> CollectVertices(List<TriFace> faces) => faces.getUniquePoints();
        internal static List<Point3d> GetPoints(List<TriFace> faces) => faces.getUniquePoints();
        internal static List<Point3d> GetVertices(List<TriFace> faces) => faces.getUniquePoints();
    }
}
