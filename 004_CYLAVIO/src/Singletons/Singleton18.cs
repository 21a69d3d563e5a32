using System.Collections.Generic;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class Singleton18
    {
        internal static List<BlockImageData> CreateImageList() => new List<BlockImageData>();
    }
}
