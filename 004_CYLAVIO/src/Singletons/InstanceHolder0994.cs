namespace Singletons
{
    internal static class InstanceHolder0994
    {
        internal static bool TryParse(string text, out double value) => double.TryParse(text, out value);
    }
}
