namespace Singletons
{
    internal static class PolylineCutterResetter
    {
        internal static void Reset() => PolylineCutter.Reset();
    }
}
