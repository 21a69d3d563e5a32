namespace Singletons
{
    internal static class SlotHolder115
    {
        internal static int ToArgb(ref System.Drawing.Color color) => color.ToArgb();
    }
}
