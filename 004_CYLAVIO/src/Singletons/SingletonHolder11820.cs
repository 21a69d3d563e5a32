using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class SingletonHolder11820
    {
        internal static System.Drawing.Bitmap Crop(System.Drawing.Bitmap source, System.Drawing.Rectangle rectangle) => Bing_Helper.CropImage(source, rectangle);
    }
}
