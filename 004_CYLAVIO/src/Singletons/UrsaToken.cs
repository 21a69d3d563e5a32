namespace Singletons
{
    internal static class UrsaToken
    {
        internal static string Concat(string[] parts) => string.Concat(parts);
    }
}
