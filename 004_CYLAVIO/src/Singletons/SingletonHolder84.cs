namespace Singletons
{
    internal static class SingletonHolder84
    {
        internal static double GetTickLength(RulerOptions options) => options.TickLength;
    }
}
