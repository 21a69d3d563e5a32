namespace Singletons
{
    internal static class RulerMinorTickChecker
    {
        internal static bool ShowMinorTicks(RulerOptions options) => options.ShowMinorTicks;
    }
}
