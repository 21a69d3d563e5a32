namespace Singletons
{
    internal static class RulerStartChainageReader
    {
        internal static double GetStartChainage(RulerOptions options) => options.StartChainage;
    }
}
