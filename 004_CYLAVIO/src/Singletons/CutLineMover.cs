using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class CutLineMover
    {
        internal static void Move(CutLine line, double distance) => line.Move(distance);
    }
}
