using CYLAVIO.Models;

namespace Singletons
{
    internal static class StateHolder70
    {
        internal static void Apply(Node2 node, int id) => node.id = id;
    }
}
