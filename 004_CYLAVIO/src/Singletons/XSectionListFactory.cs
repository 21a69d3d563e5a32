using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class XSectionListFactory
    {
        internal static List<XSection> CreateSectionList() => new List<XSection>();
    }
}
