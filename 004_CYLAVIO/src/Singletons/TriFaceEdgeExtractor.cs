using System.Collections.Generic;
using CYLAVIO.Extensions;
using CYLAVIO.Models.Topography;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class TriFaceEdgeExtractor
    {
        internal static List<LineString> GetEdges(List<TriFace> faces) => faces.getLineStrings();
    }
}
