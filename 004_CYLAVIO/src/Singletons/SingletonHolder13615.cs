namespace Singletons
{
    internal static class SingletonHolder13615
    {
        internal static SharpKml.Dom.Point CreatePoint() => new SharpKml.Dom.Point();
    }
}
