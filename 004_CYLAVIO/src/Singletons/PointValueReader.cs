using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class PointValueReader
    {
        internal static double ReadValue(profilePoint point) => point.Y;
    }
}
