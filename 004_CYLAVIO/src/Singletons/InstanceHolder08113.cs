namespace Singletons
{
    internal static class InstanceHolder08113
    {
        internal static string Invoke(long value) => value.ToString();
    }
}
