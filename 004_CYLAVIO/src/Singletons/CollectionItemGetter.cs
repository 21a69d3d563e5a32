using System.Collections.Generic;
using Teigha.Geometry;

namespace Singletons
{
    internal static class CollectionItemGetter
    {
        internal static Point3d GetItem(Point3dCollection points, int index) => points[index];
        internal static T GetItem<T>(IList<T> items, int index) => items[index];
    }
}
