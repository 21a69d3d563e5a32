using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class RasterImageFactory
    {
        internal static RasterImage CreateImage() => new RasterImage();
        internal static RasterImage CreateRasterImage() => new RasterImage();
    }
}
