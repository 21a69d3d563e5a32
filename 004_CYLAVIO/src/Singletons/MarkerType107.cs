using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class MarkerType107
    {
        internal static void c1a8c568b5b03345b26cc839fbae76844(List<XSection> sections, XSection section) => sections.Add(section);
    }
}
