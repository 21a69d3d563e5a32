using System.Collections.Generic;
using CYLAVIO.Extensions;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder03216
    {
        internal static List<TriFace> GetTriFaces(NetTopologySuite.Geometries.GeometryCollection mesh) => mesh.getTryFaceList();
    }
}
