using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class StateHolder002
    {
        internal static List<BlockReference> CreateBlockList() => new List<BlockReference>();
    }
}
