using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class CrossSectionDataFactory
    {
        internal static XSection NewXsecData(List<offElv> pairs, double cpDist) => new XSection(pairs, cpDist);
    }
}
