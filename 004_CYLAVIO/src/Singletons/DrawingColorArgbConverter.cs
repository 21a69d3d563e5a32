namespace Singletons
{
    internal static class DrawingColorArgbConverter
    {
        internal static int ToArgb(ref System.Drawing.Color color) => color.ToArgb();
    }
}
