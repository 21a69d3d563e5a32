using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder03417
    {
        internal static List<TriFace> CreateFaceList() => new List<TriFace>();
    }
}
