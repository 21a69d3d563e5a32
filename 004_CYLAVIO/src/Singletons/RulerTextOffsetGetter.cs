namespace Singletons
{
    internal static class RulerTextOffsetGetter
    {
        internal static double GetTextOffset(RulerOptions options) => options.TextOffset;
    }
}
