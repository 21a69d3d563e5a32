using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriangleListFactory
    {
        internal static List<Triangle2> CreateTriangleList() => new List<Triangle2>();
    }
}
