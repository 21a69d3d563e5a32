namespace Singletons
{
    internal static class InstanceHolder0397
    {
        internal static string Normalize(string text) => text.Trim();
        internal static string Sanitize(string text) => text.Trim();
    }
}
