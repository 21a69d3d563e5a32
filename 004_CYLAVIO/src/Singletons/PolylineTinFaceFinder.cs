using System.Collections.Generic;
using CYLAVIO.Helpers;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineTinFaceFinder
    {
        internal static List<TriFace> GetCommonTriangles(Polyline polyline, List<TriFace> triangles) => NTS_TIN_Helper.GetFacesAlongPolylineFast(polyline, triangles);
    }
}
