using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class XSectionListAdder
    {
        internal static void Add(List<XSection> sections, XSection section) => sections.Add(section);
    }
}
