using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder12617
    {
        internal static RasterImage CreateImage() => new RasterImage();
        internal static RasterImage CreateRasterImage() => new RasterImage();
    }
}
