using CYLAVIO.Models;

namespace Singletons
{
    internal static class Node2IdSetter
    {
        internal static void Apply(Node2 node, int id) => node.id = id;
    }
}
