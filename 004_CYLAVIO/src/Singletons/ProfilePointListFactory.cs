using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfilePointListFactory
    {
        internal static List<profilePoint> CreatePointList() => new List<profilePoint>();
    }
}
