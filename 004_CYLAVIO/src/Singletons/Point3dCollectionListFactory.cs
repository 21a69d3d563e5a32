using System.Collections.Generic;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dCollectionListFactory
    {
        internal static List<Point3dCollection> Create() => new List<Point3dCollection>();
    }
}
