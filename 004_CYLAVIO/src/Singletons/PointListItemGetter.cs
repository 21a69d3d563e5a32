using System.Collections.Generic;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PointListItemGetter
    {
        internal static Point3d GetAt(Point3dCollection points, int index) => points[index];
        internal static T GetAt<T>(List<T> list, int index) => list[index];
        internal static T GetItem<T>(List<T> list, int index) => list[index];
    }
}
