namespace Singletons
{
    internal static class KmlExtendedDataFactory
    {
        internal static SharpKml.Dom.ExtendedData CreateExtendedData() => new SharpKml.Dom.ExtendedData();
    }
}
