using System.Collections.Generic;
using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder0666
    {
        internal static List<Point3dCollection> Create() => new List<Point3dCollection>();
    }
}
