namespace Singletons
{
    internal static class SingletonHolder03518
    {
        internal static bool ShowMinorTicks(RulerOptions options) => options.ShowMinorTicks;
    }
}
