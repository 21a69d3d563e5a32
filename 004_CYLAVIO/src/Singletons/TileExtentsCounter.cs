using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TileExtentsCounter
    {
        internal static int GetCount(List<Extents3d> list) => list.Count;
    }
}
