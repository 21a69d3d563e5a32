using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpPolylineClosedReader
    {
        internal static bool IsClosed(shpPolyLine polyLine) => polyLine.isClosed;
    }
}
