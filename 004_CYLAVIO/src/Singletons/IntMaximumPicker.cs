namespace Singletons
{
    internal static class IntMaximumPicker
    {
        internal static int Max(int a, int b) => System.Math.Max(a, b);
    }
}
