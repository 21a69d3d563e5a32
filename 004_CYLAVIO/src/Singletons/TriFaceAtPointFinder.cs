using System.Collections.Generic;
using Teigha.Geometry;
using CYLAVIO.Models.Topography;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class TriFaceAtPointFinder
    {
        internal static TriFace FindFace(List<TriFace> faces, Point2d point) => faces.getPointTriFace(point);
        internal static TriFace FindFaceAt(List<TriFace> faces, Point2d point) => faces.getPointTriFace(point);
    }
}
