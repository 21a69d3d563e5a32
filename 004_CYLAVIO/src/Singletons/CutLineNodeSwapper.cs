using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class CutLineNodeSwapper
    {
        internal static void Reverse(CutLine line) => line.swapNodesOfLine();
    }
}
