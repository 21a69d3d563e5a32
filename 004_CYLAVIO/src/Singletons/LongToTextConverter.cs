namespace Singletons
{
    internal static class LongToTextConverter
    {
        internal static string Invoke(long value) => value.ToString();
    }
}
