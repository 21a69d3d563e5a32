namespace Singletons
{
    internal static class Holder0584
    {
        internal static double GetStartChainage(RulerOptions options) => options.StartChainage;
    }
}
