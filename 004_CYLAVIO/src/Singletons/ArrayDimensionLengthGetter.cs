using System;

namespace Singletons
{
    internal static class ArrayDimensionLengthGetter
    {
        internal static int GetLength(Array array, int dimension) => array.GetLength(dimension);
    }
}
