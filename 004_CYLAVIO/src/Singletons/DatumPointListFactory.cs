using System.Collections.Generic;
using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class DatumPointListFactory
    {
        internal static List<DatumPoint> CreateDatumPointList() => new List<DatumPoint>();
    }
}
