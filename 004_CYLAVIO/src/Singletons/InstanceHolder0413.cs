using CYLAVIO.Models;

namespace Singletons
{
    internal static class InstanceHolder0413
    {
        internal static void Apply(Node2 node, double y) => node.y = y;
    }
}
