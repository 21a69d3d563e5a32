namespace Singletons
{
    internal static class SharpKmlPointFactory
    {
        internal static SharpKml.Dom.Point CreatePoint() => new SharpKml.Dom.Point();
    }
}
