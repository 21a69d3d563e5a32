using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Yarrow
    {
        internal static offElv CreateOffElv(double offset, double elevation) => new offElv(offset, elevation);
        internal static offElv cb2603c5fecef6b8f9effeb25ba4bab3c(double offset, double elevation) => new offElv(offset, elevation);
    }
}
