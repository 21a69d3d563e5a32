using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffElvEastingReader
    {
        internal static double GetEasting(offElv point) => point.x;
    }
}
