using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder00915
    {
        internal static void SetImageTransparency(RasterImage image, bool transparent) => image.ImageTransparency = transparent;
    }
}
