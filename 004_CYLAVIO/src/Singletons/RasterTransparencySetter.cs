using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class RasterTransparencySetter
    {
        internal static void SetImageTransparency(RasterImage image, bool transparent) => image.ImageTransparency = transparent;
    }
}
