namespace Singletons
{
    internal static class Singleton22
    {
        internal static void SetExtendedData(SharpKml.Dom.Placemark placemark, SharpKml.Dom.ExtendedData data) => placemark.ExtendedData = data;
    }
}
