using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ExtentsListEnumeratorFactory
    {
        internal static List<Extents3d>.Enumerator GetEnumerator(List<Extents3d> list) => list.GetEnumerator();
    }
}
