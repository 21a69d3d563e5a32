using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionLineListFactory
    {
        internal static List<XSECLINE> CreateSectionLineList() => new List<XSECLINE>();
    }
}
