using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriangleEnumeratorCurrentReader
    {
        internal static T GetCurrent<T>(ref List<T>.Enumerator enumerator) => enumerator.Current;
    }
}
