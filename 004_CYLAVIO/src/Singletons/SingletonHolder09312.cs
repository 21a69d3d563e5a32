using CYLAVIO.Models;

namespace Singletons
{
    internal static class SingletonHolder09312
    {
        internal static void Apply(Node2 node, double x) => node.x = x;
    }
}
