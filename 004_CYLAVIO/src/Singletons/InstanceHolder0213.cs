using CYLAVIO.Models;

namespace Singletons
{
    internal static class InstanceHolder0213
    {
        internal static void Apply(Node2 node, int flag) => node.flag = flag;
    }
}
