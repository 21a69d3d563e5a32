namespace Singletons
{
    internal static class BitmapPixelSetter
    {
        internal static void SetPixel(System.Drawing.Bitmap bitmap, int x, int y, System.Drawing.Color color) => bitmap.SetPixel(x, y, color);
    }
}
