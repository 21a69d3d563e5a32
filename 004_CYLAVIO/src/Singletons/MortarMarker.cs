using CYLAVIO.Models;

namespace Singletons
{
    internal static class MortarMarker
    {
        internal static void Apply(Node2 node, double z) => node.z = z;
    }
}
