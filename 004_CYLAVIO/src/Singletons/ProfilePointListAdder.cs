using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfilePointListAdder
    {
        internal static void AddPoint(List<profilePoint> points, profilePoint point) => points.Add(point);
    }
}
