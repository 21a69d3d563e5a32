using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ScrollBarView
    {
        internal static List<profilePoint> CreatePointList() => new List<profilePoint>();
    }
}
