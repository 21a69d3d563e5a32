namespace Singletons
{
    internal static class BitmapFileLoader
    {
        internal static System.Drawing.Bitmap LoadBitmap(string path) => new System.Drawing.Bitmap(path);
    }
}
