using CYLAVIO.Models;

namespace Singletons
{
    internal static class Node2YSetter
    {
        internal static void Apply(Node2 node, double y) => node.y = y;
    }
}
