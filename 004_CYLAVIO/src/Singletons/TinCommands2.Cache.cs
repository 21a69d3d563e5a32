using System;
using System.Linq;
using TriangleNet.Geometry;

namespace Singletons
{
    partial class TinCommands2
    {
        // The shared instance and the delegates its callers create once and keep.
        internal sealed partial class Cache
        {
            internal static readonly Cache Instance = new Cache();
            internal static Func<Vertex, (double, double)> VertexToCoordinate;
            internal static Func<IGrouping<(double, double), Vertex>, Vertex> GroupFirstVertex;
            internal static Func<Vertex, (double, double)> VertexPositionKey;
            internal static Func<IGrouping<(double, double), Vertex>, Vertex> GroupKeepVertex;
            internal static Func<Vertex, (double, double)> VertexGroupKey;
            internal static Func<IGrouping<(double, double), Vertex>, bool> GroupHasDuplicate;
        }
    }
}
