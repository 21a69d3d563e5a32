using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Holder1322
    {
        internal static List<XSection> CreateSectionList() => new List<XSection>();
    }
}
