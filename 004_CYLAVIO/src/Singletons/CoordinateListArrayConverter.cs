using System.Collections.Generic;

namespace Singletons
{
    internal static class CoordinateListArrayConverter
    {
        internal static T[] ToArray<T>(List<T> list) => list.ToArray();
    }
}
