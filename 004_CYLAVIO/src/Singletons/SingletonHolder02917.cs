using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder02917
    {
        internal static List<XSECLINE> GetCrossSectionLines() => new List<XSECLINE>();
    }
}
