using System.Collections.Generic;
using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class SurfaceElevationRangeLister
    {
        // each surface's name with its lowest and highest elevation
        internal static List<(string Name, double MinZ, double MaxZ)> GetSurfaceRanges() => TinMetadataHelper.ListTinMetadata();
    }
}
