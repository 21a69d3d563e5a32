using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriFaceListFactory
    {
        internal static List<TriFace> CreateFaceList() => new List<TriFace>();
    }
}
