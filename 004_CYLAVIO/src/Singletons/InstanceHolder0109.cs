namespace Singletons
{
    internal static class InstanceHolder0109
    {
        internal static void Reset() => PolylineCutter.Reset();
    }
}
