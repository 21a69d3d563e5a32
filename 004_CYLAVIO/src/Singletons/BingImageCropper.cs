using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class BingImageCropper
    {
        internal static System.Drawing.Bitmap Crop(System.Drawing.Bitmap source, System.Drawing.Rectangle rectangle) => Bing_Helper.CropImage(source, rectangle);
    }
}
