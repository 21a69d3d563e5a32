namespace Singletons
{
    internal static class KmlDataFactory
    {
        internal static SharpKml.Dom.Data CreateData() => new SharpKml.Dom.Data();
    }
}
