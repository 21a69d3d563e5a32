using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class InstanceHolder0735
    {
        internal static bool IsClosed(shpPolyLine polyLine) => polyLine.isClosed;
    }
}
