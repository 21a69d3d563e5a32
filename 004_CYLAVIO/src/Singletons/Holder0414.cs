namespace Singletons
{
    internal static class Holder0414
    {
        internal static System.Drawing.Bitmap LoadBitmap(string path) => new System.Drawing.Bitmap(path);
    }
}
