using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffsetElevationListFactory
    {
        internal static List<offElv> CreateOffElvList() => new List<offElv>();
        internal static List<offElv> cb2603c5fecef6b8f9effeb25ba4bab3c() => new List<offElv>();
    }
}
