using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileFromPointsFactory
    {
        internal static Profile CreateProfile(List<profilePoint> points) => new Profile(points);
    }
}
