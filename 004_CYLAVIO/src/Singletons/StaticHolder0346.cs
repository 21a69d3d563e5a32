using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class StaticHolder0346
    {
        internal static void Reverse(CutLine line) => line.swapNodesOfLine();
    }
}
