using CYLAVIO.Models;

namespace Singletons
{
    internal static class NodeElevationSetter
    {
        internal static void Apply(Node2 node, double z) => node.z = z;
    }
}
