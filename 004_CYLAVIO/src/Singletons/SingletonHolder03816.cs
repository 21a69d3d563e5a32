namespace Singletons
{
    internal static class SingletonHolder03816
    {
        internal static string Format(ref int value, string format) => value.ToString(format);
    }
}
