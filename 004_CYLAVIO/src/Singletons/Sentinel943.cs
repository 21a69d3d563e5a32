using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class Sentinel943
    {
        internal static void Move(CutLine line, double distance) => line.Move(distance);
    }
}
