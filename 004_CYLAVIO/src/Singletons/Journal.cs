using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Journal
    {
        internal static void AddPoint(List<profilePoint> points, profilePoint point) => points.Add(point);
    }
}
