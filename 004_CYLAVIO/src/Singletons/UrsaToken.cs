namespace Singletons
{
    internal static class UrsaToken
    {
        internal static string Concat(string[] parts) => string.Concat(parts);
        internal static string cb2603c5fecef6b8f9effeb25ba4bab3c(string[] parts) => string.Concat(parts);
    }
}
