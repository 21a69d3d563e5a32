using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriangleEnumeratorFactory
    {
        internal static List<Triangle2>.Enumerator GetEnumerator(List<Triangle2> triangles) => triangles.GetEnumerator();
    }
}
