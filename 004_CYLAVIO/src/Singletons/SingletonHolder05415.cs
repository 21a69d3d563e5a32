using System;

namespace Singletons
{
    internal static class SingletonHolder05415
    {
        internal static int GetLength(Array array, int dimension) => array.GetLength(dimension);
    }
}
