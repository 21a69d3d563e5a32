using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Triangle2ListAdder
    {
        internal static void Add(List<Triangle2> triangles, Triangle2 triangle) => triangles.Add(triangle);
    }
}
