namespace Singletons
{
    internal static class SingletonHolder0028
    {
        internal static double GetTextOffset(RulerOptions options) => options.TextOffset;
    }
}
