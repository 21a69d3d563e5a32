using System.Collections.Generic;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class BlockImageListFactory
    {
        internal static List<BlockImageData> CreateImageList() => new List<BlockImageData>();
    }
}
