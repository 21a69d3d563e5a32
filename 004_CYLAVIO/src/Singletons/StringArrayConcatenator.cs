namespace Singletons
{
    internal static class StringArrayConcatenator
    {
        internal static string Concat(string[] parts) => string.Concat(parts);
    }
}
