using System.Collections.Generic;
using TriangleNet.Geometry;

namespace Singletons
{
    internal static class DictionaryProxy
    {
        internal static Vertex Invoke(Dictionary<Vertex, Vertex> map, Vertex key) => map[key];
    }
}
