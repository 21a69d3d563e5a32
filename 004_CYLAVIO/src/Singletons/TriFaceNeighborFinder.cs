using System.Collections.Generic;
using CYLAVIO.Models.Topography;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class TriFaceNeighborFinder
    {
        internal static TriFace FindFace(List<TriFace> faces, int id) => faces.getNeibhourById(id);
    }
}
