namespace Singletons
{
    internal static class RulerTickLengthReader
    {
        internal static double GetTickLength(RulerOptions options) => options.TickLength;
    }
}
