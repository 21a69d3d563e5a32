using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class BlockReferenceListFactory
    {
        internal static List<BlockReference> CreateBlockList() => new List<BlockReference>();
    }
}
