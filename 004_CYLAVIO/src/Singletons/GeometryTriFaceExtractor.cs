using System.Collections.Generic;
using CYLAVIO.Extensions;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class GeometryTriFaceExtractor
    {
        internal static List<TriFace> GetTriFaces(NetTopologySuite.Geometries.GeometryCollection mesh) => mesh.getTryFaceList();
    }
}
