using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionOffsetElevationReader
    {
        internal static List<offElv> Get(XSection section) => section.offElevPairs;
        internal static List<offElv> GetElevations(XSection section) => section.offElevPairs;
        internal static List<offElv> GetOffElvData(XSection section) => section.offElevPairs;
        internal static List<offElv> GetOffElvs(XSection section) => section.offElevPairs;
        internal static List<offElv> GetPoints(XSection section) => section.offElevPairs;
        internal static List<offElv> Invoke(XSection section) => section.offElevPairs;
    }
}
