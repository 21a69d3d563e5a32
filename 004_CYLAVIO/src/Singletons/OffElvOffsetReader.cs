using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffElvOffsetReader
    {
        internal static double Get(offElv point) => point.offset;
        internal static double GetOffset(offElv point) => point.offset;
        internal static double Invoke(offElv point) => point.offset;
    }
}
