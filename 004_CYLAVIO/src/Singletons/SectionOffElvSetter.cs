using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionOffElvSetter
    {
        internal static void SetOffElvData(XSection section, List<offElv> data) => section.offElevPairs = data;
        internal static void SetOffElvs(XSection section, List<offElv> data) => section.offElevPairs = data;
        internal static void c1a8c568b5b03345b26cc839fbae76844(XSection section, List<offElv> data) => section.offElevPairs = data;
    }
}
