using CYLAVIO.Models;

namespace Singletons
{
    internal static class Node2FlagSetter
    {
        internal static void Apply(Node2 node, int flag) => node.flag = flag;
    }
}
