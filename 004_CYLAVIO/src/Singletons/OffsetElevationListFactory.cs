using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffsetElevationListFactory
    {
        internal static List<offElv> CreateOffElvList() => new List<offElv>();
    }
}
