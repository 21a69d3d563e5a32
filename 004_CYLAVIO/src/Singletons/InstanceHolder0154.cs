namespace Singletons
{
    internal static class InstanceHolder0154
    {
        internal static double ParseDouble(string text) => double.Parse(text);
    }
}
