using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ImageDisplaySetter
    {
        internal static void SetShowImage(RasterImage image, bool show) => image.ShowImage = show;
    }
}
