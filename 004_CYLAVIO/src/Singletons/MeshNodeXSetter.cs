using CYLAVIO.Models;

namespace Singletons
{
    internal static class MeshNodeXSetter
    {
        internal static void Apply(Node2 node, double x) => node.x = x;
    }
}
