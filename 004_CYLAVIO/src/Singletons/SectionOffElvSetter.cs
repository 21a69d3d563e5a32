using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionOffElvSetter
    {
        internal static void SetOffElvData(XSection section, List<offElv> data) => section.offElevPairs = data;
        internal static void SetOffElvs(XSection section, List<offElv> data) => section.offElevPairs = data;
    }
}
